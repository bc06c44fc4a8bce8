namespace LanneVan
{
    public static class AppResources
    {
        public static string AppEmailTemplateSubject
        {
            get { return "LanneVan {0} error report"; }
        }

        public static string AppEmailTemplateErrorHeader
        {
            get { return "LanneVan {0} closed unexpectedly in the last session.\n\n{1}"; }
        }
    }
}
