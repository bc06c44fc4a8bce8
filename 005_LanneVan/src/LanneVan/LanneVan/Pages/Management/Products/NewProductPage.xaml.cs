using System;
using Xamarin.Forms;
using LanneVan.CustomControls;

namespace LanneVan.Pages.Management.Products
{
    //Основное окно добавлениен/редактиования OEM детали
    public partial class NewProductPage : ContentPage
    {
        // шаблон кнопки выбора типа детали
        DataTemplate PartTypeButtonTemplate()
        {
            return new DataTemplate(() => CreateSelectableButton(btnPartTypeClick));
        }

        // шаблон кнопки бренда детали
        DataTemplate BrandButtonTemplate()
        {
            return new DataTemplate(() => CreateSelectableButton(btnBrandsClick));
        }

        // создание кнопки с привязкой к ID и Name
        ExtendedButton CreateSelectableButton(EventHandler clicked)
        {
            var button = new ExtendedButton();
            button.Clicked += clicked;
            button.SetBinding(Button.CommandParameterProperty, "ID");
            button.HeightRequest = 60;
            button.NormalStyle = FindStyle("not_selected");
            button.SelectedStyle = FindStyle("selected");
            button.Style = FindStyle("not_selected");
            button.SetBinding(Button.TextProperty, "Name");
            return button;
        }

        // поиск стиля в ресурсах страницы или приложения
        Style FindStyle(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return (Style)value;
            }
            return (Style)Application.Current.Resources[key];
        }
    }
}
