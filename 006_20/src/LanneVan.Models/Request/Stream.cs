/*
 * Payloads for the account stream: paged reads for an account or for the admin view, creating or
 * editing a post with target groups and optional upload bytes, and liking or commenting on a
 * stream entry. Several requests carry AccountID and ViewerAccountID as separate values, and each
 * defaults to 0 when omitted.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Request
{
    public class GetAccountStreamRequestArgs
    {
        public int AccountID { get; set; }
        public int ViewerAccountID { get; set; }
        public int CurrentPage { get; set; }
        public int PageSize { get; set; }
        public List<AccountStreamOptionsModel> Interests { get; set; }
    }
    public class GetAdminStreamRequestArgs
    {
        public int CurrentPage { get; set; }
        public int PageSize { get; set; }
    }
    public class NewStreamPostRequestArgs
    {
        public StreamModel Stream { get; set; }
        public List<StreamTargetsGroupModel> Groups { get; set; }
        public bool IsEdit { get; set; }
        /// <summary>
        /// Raw upload content for the post, held whole in memory with the request; null when
        /// nothing is uploaded.
        /// </summary>
        public byte[] UploadData { get; set; }
        public int AccountID { get; set; }
        public int ViewerAccountID { get; set; }
    }
    public class LikeStreamRequestArgs
    {
        public int StreamID { get; set; }
        public int AccountID { get; set; }
        public int ViewerAccountID { get; set; }
    }
    public class CommentStreamRequestArgs
    {
        public int StreamID { get; set; }
        public int AccountID { get; set; }
        public int ViewerAccountID { get; set; }
        public string Comment { get; set; }
    }
    public class GetStreamRequestArgsx
    {
        public int TopCount { get; set; }
        public int SupplierCompanyID { get; set; }
    }
}
