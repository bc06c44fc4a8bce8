/*
 * Models for menus built from groups and pages. A user's group membership carries display and
 * collapse settings, a menu order and the pages under it. A separate link row sets a page's
 * publication state and order within a group. Pages hold a path, an icon, a menu title and
 * notification hook settings, and an icon library and a per-user page link complete the set.
 */
using System.Collections.Generic;

namespace LanneVan.Models
{
    /// <summary>
    /// Gruplar - (CRM Tarafında tanımlanan gruplar ve hesabın buna bağlı özellikleri...)
    /// </summary>
    public class UserGroupsModel
    {
        public int ID { get; set; }
        public int UserID { get; set; }
        public int GroupID { get; set; }
        public bool IsDisplay { get; set; }
        public string Name { get; set; }
        public int MenuOrder { get; set; }
        public bool IsCollapsable { get; set; }

        /// <summary>
        /// The pages shown under this group, held as MobilePagesModel objects rather than
        /// UserGroupPagesModel link rows.
        /// </summary>
        public List<MobilePagesModel> Pages { get; set; }
    }

    /// <summary>
    /// Gruplara bağlı sayfalar...
    /// </summary>
    public class UserGroupPagesModel
    {
        public int ID { get; set; }
        /// <summary>
        /// Together with PageID, this places one page inside one group; PageOrder then orders it
        /// there.
        /// </summary>
        public int GorupID { get; set; }
        public int PageID { get; set; }
        public bool IsPublished { get; set; }
        public int PageOrder { get; set; }
    }

    public class MobilePagesModel
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsPublised { get; set; }
        /// <summary>
        /// An integer icon reference, kept beside IconPath, which holds a path string directly.
        /// </summary>
        public int IconID { get; set; }
        public int PageOrder { get; set; }
        public bool IsOut { get; set; }
        public bool HasNotificationHook { get; set; }
        public string HookProperty { get; set; }
        public string MenuTitle { get; set; }
        public string IconPath { get; set; }
    }

    public class Usr_IconLibrary
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
    }

    // Bu tabloda sadece belli bir user tipi için
    // kullanılacak sayfaları bulundurmaktadır...
    public class Usr_UserPages
    {
        public int ID { get; set; }
        /// <summary>
        /// Links one user to one page by their IDs.
        /// </summary>
        public int UserID { get; set; }
        public int PageID { get; set; }
    }
}
