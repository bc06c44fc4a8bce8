/*
 * Declares enums for access groups, account groups, account types and stream item types with
 * explicit numbers starting above zero, so a default zero value matches no named member.
 */
#region LanneVan Enums

namespace LanneVan
{
	public enum MMAccessGroups
	{
		Administrator = 1,
		Reseller = 2,
		Supplier = 3,
		Store = 4,
		Customer = 5
	}
	
	public enum MMAccountGroups
	{
		All = 1,
		Administrators = 2,
		Suppliers = 3,
		Reseller = 4,
		Stores = 5,
		Customers = 6,
		Employees = 7
	}

	public enum MMAccountTypes
	{
		System = 1,
		Customer = 2,
		Supplier = 3,
		Reseller = 4,
		Store = 5,
		Employee = 6
	}
}

namespace LanneVan.Models
{
	public enum StreamItemType
	{
		Invite = 10,
		Tender = 20,
		Order = 30,
		Sample = 40
	}
}





#endregion
