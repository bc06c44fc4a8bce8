/*
 * Request arguments that pair an account ID with a VariablesModel of interests.
 */
namespace LanneVan.Models.Request
{
    public class SetAccountInterestsRequestArgs
    {
        public int AccountID { get; set; }
        public VariablesModel Interests { get; set; }
    }
}
