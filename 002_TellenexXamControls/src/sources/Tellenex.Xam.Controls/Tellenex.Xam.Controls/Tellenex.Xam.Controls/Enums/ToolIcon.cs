/*
 * Defines the tool icon names and the converter that turns XAML attribute strings into ToolIcon
 * values.
 */
namespace Tellenex.Xam.Controls.Enums
{
    /// <summary>
    /// Lets XAML set a ToolIcon property from plain text through ToolIconTypeConverter.
    /// </summary>
    [Xamarin.Forms.TypeConverter(typeof(ToolIconTypeConverter))]
    public enum ToolIcon
    {
        /// <summary>
        /// Several members differ only in case, such as Sort, SORT and sort or Filter, FILTER and
        /// filter, and they are distinct values.
        /// </summary>
        Sort, Filter, SortDefault, SortByFields, SortByFieldsActive, Search, Settings, Information,
        Order, Menu, Back, Normal, ARROWDOWNGREEN, ARROWUPGREEN, A_Z, Alpha, AlphaAsc,
        AlphaAscending, AlphaDescending, AlphaDsc, Alpha_a_z, Alpha_z_a, AlphabeticalSortingEnding,
        AlphabeticalSortingStarting, ArrowDown, ArrowDown91, ArrowDownAtoZ, ArrowDownUp, ArrowUp,
        ArrowUp19, ArrowUpAtoZ, ArrowUpDown, Artan, Asc, Ascending, AscendingAlpha, AscendingSort,
        Asterisk, AtoZ, Azalan, BarSort, BarSortDownT, BarSortUp, CircleAToZ, CircleZToA, DecAsc,
        DecDsc, Desc, Descending, DescendingAlpha, DescendingSort, Down, DownRecord, Eyelashes,
        FILTER, FilterOff, FilterOnASC, FilterOnDESC, FiltersStar, NumberAscending,
        NumberDescending, NumeralSorting, Reorder, SORT, SORTDEFAULT, SortAB, SortAToZ, SortAZ,
        SortAlphaAsc, SortAlphaDesc, SortAmount, SortAmountDesc, SortAsText, SortAsc, SortByAlpha,
        SortByAlphaAsc, SortByAlphaDesc, SortDate, SortDateDesc, SortDesc, SortLatoA, SortLatoZ,
        SortNumAsc, SortNumDesc, SortNumeric, SortNumericAsc, SortReverseAsText, SortZA, SortZToA,
        Sorting, SortingStandart, SortingStatusStandart, SortingStatusStandart1, TickRecord, Up,
        UpReoord, Z_A, ZtoA, filter, howler, name_asc, name_desc, sort, sort_by_alphabet,
        sort_by_alphabet_down, sort_by_alphabet_down_2, sort_down, sort_lines,
        sort_reverse_standard, sort_standard, sort_up, toolicon_sort, toolicon_arrow_r
    }

    public class ToolIconTypeConverter : Xamarin.Forms.TypeConverter
    {
        /// <summary>
        /// Trims the text and turns hyphens into underscores, so "sort-up" becomes sort_up. It then
        /// tries an exact, case-sensitive match first, so "SORT" picks SORT and not Sort. Only when
        /// no exact name exists does it parse ignoring case, and that parse throws for an unknown
        /// name. A null value throws on Trim.
        /// </summary>
        public override object ConvertFromInvariantString(string value) => System.Enum.TryParse(value.Trim().Replace('-', '_'), false, out ToolIcon icon) ? icon : System.Enum.Parse(typeof(ToolIcon), value.Trim().Replace('-', '_'), true);
    }
}
