using System.Linq;
using LanneVan.Pages.Management.Employees;
using Xunit;

namespace LanneVan.Tests
{
    public class PartnersTests
    {
        static void OpenContacts(AppSession app)
        {
            app.Driver.Tap("lblOps");
            app.Driver.Tap("Contacts");
            Assert.True(app.Driver.WaitForText("Rosa"), app.Screen);
        }

        [Fact]
        public void AdminFindsAContactAndEditsIt()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                OpenContacts(app);
                app.Driver.Type("filterText", "ros");
                Assert.DoesNotContain("\"Lin\"", app.Screen);
                app.Driver.Type("filterText", "");
                app.Driver.Tap("btnSort");
                app.Driver.Tap("Name");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is EmployeeListPage));
                var screen = app.Screen;
                Assert.True(screen.IndexOf("\"Lin\"") < screen.IndexOf("\"Rosa\"") && screen.IndexOf("\"Rosa\"") < screen.IndexOf("\"Tom\""), screen);
                app.Driver.Tap("Lin");
                Assert.True(app.Driver.WaitForText("linwei88"), app.Screen);
                Assert.Contains("Sales manager", app.Screen);
                app.Driver.Tap("Button.Edit");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is EmployeeEdit));
                app.Driver.Type("txtJobTitle", "Export manager");
                app.Driver.Tap("btnSave");
                Assert.True(app.Driver.WaitForText("Dialog.EmployeeSavedSuccess"), app.Screen);
                app.Driver.Tap("OK");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is EmployeeDetails && app.Screen.Contains("Export manager")), app.Screen);
                var lin = app.Store.Employees.Single(x => x.Name == "Lin");
                Assert.Equal("Export manager", lin.JobTitle);
                Assert.Equal("Export manager", app.Store.FindAccount(lin.ID).Account.JobTitle);

                var photo = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "wechat-" + System.Guid.NewGuid().ToString("N") + ".jpg");
                System.IO.File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 4, 5, 6 });
                app.Driver.Tap("WeChat");
                Assert.Contains("Label.NoWeChatImage", app.Screen);
                app.Driver.Tap("Button.EditImage");
                app.Driver.Tap("Gallery.Pick");
                Assert.True(app.Driver.Photo(photo), app.Screen);
                Assert.True(app.Driver.WaitFor(() => lin.WeChatPhoto != null), app.Screen);
                Assert.Equal(System.IO.File.ReadAllBytes(photo), lin.WeChatPhoto);
                Assert.DoesNotContain("Label.NoWeChatImage", app.Screen);
                System.IO.File.Delete(photo);
            }
        }

        [Fact]
        public void AContactWithoutANameIsNotSaved()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                OpenContacts(app);
                app.Driver.Tap("Tom");
                Assert.True(app.Driver.WaitForText("Shop assistant"), app.Screen);
                app.Driver.Tap("Button.Edit");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is EmployeeEdit));
                app.Driver.Type("txtEmployeeFirstName", "");
                app.Driver.Tap("btnSave");
                Assert.False(app.Driver.WaitForText("Dialog.EmployeeSavedSuccess", System.TimeSpan.FromSeconds(2)));
                Assert.True(app.Driver.TopPage is EmployeeEdit);
                Assert.Equal("Tom", app.Store.Employees.Single(x => x.ID == 903).Name);
            }
        }
    }
}
