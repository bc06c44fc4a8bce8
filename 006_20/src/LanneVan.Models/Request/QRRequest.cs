namespace LanneVan.Models.Request
{    
}
