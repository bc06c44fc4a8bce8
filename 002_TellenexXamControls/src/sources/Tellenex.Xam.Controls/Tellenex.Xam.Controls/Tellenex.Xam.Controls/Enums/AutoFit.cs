/*
 * Auto-fit modes for Label.AutoFit, which defaults to None. The members have no explicit values,
 * so they number from zero in declaration order.
 */
namespace Tellenex.Xam.Controls.Enums
{
    public enum AutoFit
    {
        None,
        Lines,
        Line,
        MaxLines,
        Height,
        HeightOnly,
        Width,
        WidthOnly,
        WidthAndHeight,
        Both,
        Vertical,
        HorizontalOnly,
        VerticalAndHorizontal,
        Font,
        Text,
        Container,
        CanvasSize,
        FullFit,
        UpToHeightAndLines,
        HeightAndFontWithReferenceFontSize
    }
}
