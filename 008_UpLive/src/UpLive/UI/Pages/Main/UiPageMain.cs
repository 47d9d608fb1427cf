/*
 * Sets up the app's main screen as a master-detail page, with a sliding menu as master and a
 * red-barred navigation stack starting at the stats page as detail. A toolbar action opens the
 * new-sale flow, and a static menu event closes the menu. Sale registration is shown modally on
 * the detail's navigation, so opening and closing must use that same stack.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ValmeNia;
using UpLive.UI.Pages.Stats;
namespace UpLive.UI.Pages.Main
{
	public class UiPageMain : MasterDetailPage 
	{        
		public UiPageMain ()
		{                            
            this.Icon = "iconMenu";

            UiNavigationPage.clearBackText (this);
            // Hides any outer navigation bar so only the detail's own red bar is visible.
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage navigationPage = new NavigationPage  (new UiPageStats());
                                                         
            navigationPage.BarTextColor = UiColorPallete.WHITE;
            navigationPage.BackgroundColor = Color.White;
            navigationPage.BarBackgroundColor = UiColorPallete.RED;
            
            navigationPage.ToolbarItems.Add(new ToolbarItem("Nova Venda", string.Empty , async () =>
            {                
                await UiPageManager.showAddSale();
            }));       
            
            Detail = navigationPage;
            Master = new UiPageMainMenu();                        

            // Popover makes the menu slide over the detail instead of sitting beside it.
            this.MasterBehavior = MasterBehavior.Popover;
            
            // Any raised menu-close event hides the menu by clearing IsPresented.
            UiPageMainMenuItem.onMenuClose += this.actionCloseMenu;
		}

        private async Task showSaleRegistry()
        {
            var navegationPage = new NavigationPage(new UpLive.UI.Pages.NewSale.NewSalePage());   
            navegationPage.BarTextColor = Color.White; 
            navegationPage.BarBackgroundColor = UiColorPallete.RED;      
            navegationPage.ToolbarItems.Add(new ToolbarItem("Cancela", string.Empty ,async () =>
            {   
                    await this.Detail.Navigation.PopModalAsync();
            }));                           
            // The Cancel item pops this modal from the same detail stack it was pushed on.
            await this.Detail.Navigation.PushModalAsync(navegationPage);	
        }

        private async Task closeRegister()
        {            
            await this.Detail.Navigation.PopModalAsync();
        }          
        
        private void actionCloseMenu()
        {
            IsPresented = false;
        }
	}
}
