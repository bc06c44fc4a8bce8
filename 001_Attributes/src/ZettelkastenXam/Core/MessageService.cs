/*
 * Opens a mailto link with no recipient. For HTML bodies, anything between angle brackets is
 * removed first. A null subject or body becomes an empty escaped parameter.
 */
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Tellenex.Xam.Core
{
    public static class MessageService
    {
        public static void SendInformationMail(string subject, string body, bool isHtml)
        {
            if (isHtml)
                body = Regex.Replace(body ?? string.Empty, "<[^>]+>", string.Empty);
            var uri = "mailto:?subject=" + Uri.EscapeDataString(subject ?? string.Empty) + "&body=" + Uri.EscapeDataString(body ?? string.Empty);
            Device.OpenUri(new Uri(uri));
        }
    }
}
