/*
 * Lists the operators for a locality and activity pair, and opens the product page for the tapped
 * operator, passing the same pair plus the operator's UserID.
 */
using System;
using CaldeNo.Lang;
using CaldeNo.Models;
using Xamarin.Forms;
using CaldeNo.Data.SQLite;
using CaldeNo.CustomRenderer;

namespace CaldeNo.CPage
{
    public class OperatorPage : CustomContentPage
    {
        readonly int idlocality;
        readonly int idactivity;

        public OperatorPage(int idlocality,
                             int idactivity)
        {
            Title = MultiLanguage.Operator;

            this.idlocality = idlocality;
            this.idactivity = idactivity;

            MainView();
        }

        public void MainView()
        {
            // The query runs once, when the page is built, so the list does not change while the
            // page is open.
            var listview = new CustomListView(null, false)
            {
                ItemsSource = SQLiteQueries.GetOperators(idlocality, idactivity),
            };
             
            listview.ItemTapped += async (sender, args) =>
            {
                // Clearing the selection lets the same row be tapped again after returning.
                listview.SelectedItem = null;
                
                var item = (OperatorsModel)args.Item;
                if (item == null)
                    return;
                   
                await Navigation.PushAsync(new ProductPage(idlocality, idactivity, item.UserID));
            };

            Content = listview;

        }
    }
}
