/*
 * Extends the Syncfusion avatar view with a tap event and an opt-in refresh: while ReceiveUpdates
 * is true, an "avatar_update" message makes the avatar copy its character, content type and image
 * from Statics.
 */
using System;
using Syncfusion.XForms.AvatarView;
using Xamarin.Forms;

namespace LanneVan.CustomControls
{
    public class MMAvatar : SfAvatarView
    {
        public static readonly BindableProperty ReceiveUpdatesProperty = BindableProperty.Create(
            propertyName: "ReceiveUpdates", returnType: typeof(bool), declaringType: typeof(MMAvatar), defaultValue: false,
            propertyChanged: OnReceiveUpdatesChanged);

        public bool ReceiveUpdates
        {
            get { return (bool)GetValue(ReceiveUpdatesProperty); }
            set { SetValue(ReceiveUpdatesProperty, value); }
        }

        public event EventHandler Clicked;

        public MMAvatar()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => Clicked?.Invoke(this, EventArgs.Empty);
            GestureRecognizers.Add(tap);
        }

        /// <summary>
        /// Unsubscribing first keeps one subscription at most, even when true is set twice; setting
        /// false just leaves it unsubscribed.
        /// </summary>
        private static void OnReceiveUpdatesChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var avatar = (MMAvatar)bindable;
            MessagingCenter.Unsubscribe<Page>(avatar, "avatar_update");
            // The handler fires only for messages sent with Page as the sender type argument.
            if ((bool)newValue)
                MessagingCenter.Subscribe<Page>(avatar, "avatar_update", (sender) => avatar.UpdateAvatar());
        }

        /// <summary>
        /// The three values are read from Statics only when a message comes in, so setting
        /// ReceiveUpdates does not refresh the avatar by itself.
        /// </summary>
        void UpdateAvatar()
        {
            AvatarCharacter = Statics.GetAvatar;
            ContentType = Statics.GetAvatarType;
            ImageSource = Statics.GetCustomAvatarImage;
        }
    }
}
