namespace LanneVan.Models.Request
{
}
