/*
 * Avatar data for binding. BorderColor raises PropertyChanged only when the new Color differs from
 * the stored one, while Avatar and DefaultBorderColor are plain properties that never notify.
 */
using System.ComponentModel;
using System.Drawing;

namespace LanneVan.Models
{
    public class AvatarModel : INotifyPropertyChanged
    {
        private Color _BorderColor;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Avatar { get; set; }
        public Color DefaultBorderColor { get; set; }

        public Color BorderColor
        {
            get { return _BorderColor; }
            set { if (_BorderColor == value) { return; } _BorderColor = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(BorderColor))); }
        }
    }
}
