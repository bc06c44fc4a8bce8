/*
 * Chooses the label text for a stream-interest page from a part type, which is taken from the
 * stream when one is set and otherwise from the part type field.
 */
using LanneVan.Services;
using LanneVan.Services.DataServices;
using Xamarin.Forms;
using Tellenex.Xam.Dialogs;
using Syncfusion.SfListView.XForms;

using Tellenex.Xam.Controls.Interfaces;
using Tellenex.Xam.Controls.Enums;

namespace LanneVan.Pages.Account
{
    public partial class StreamInterestBuilder : ContentPage
    {
        //INITIALIZATION
        //Initialize Stream and PartType composite objects
        void LayoutViews()
        {
            // The as casts give null instead of throwing when a field is null or holds another
            // type.
            StreamInterest myStream = _myStream as StreamInterest;
            PartType myPartType = _myPartType as PartType;
            string uiTxt;

            if (myStream != null)
            {
                // A non-null stream overrides the part type field, even when its own part type is
                // null.
                myPartType = myStream.MyPartType;
            }

            if (myPartType != null)
            {
                switch (myPartType.MyType)
                {
                    case PartType.Context.Notice:
                        uiTxt = Cosmos.UI.NoticesTxt;
                        break;
                    case PartType.Context.Gallery:
                        uiTxt = Cosmos.UI.GalleriesTxt;
                        break;
                    // Any context other than Notice or Gallery gets the businesses text.
                    default:
                        uiTxt = Cosmos.UI.BusinessesTxt;
                        break;
                }
            }
        }
    }
}
