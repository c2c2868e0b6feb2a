/*
 * Records product views in a local SQLite table and uploads them. SaveRegisterViews inserts one
 * row, then starts SendRegisterViews without awaiting it. SendRegisterViews posts every stored row
 * with the device ID and drops the table once the server accepts them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using CaldeNo.Class;
using CaldeNo.Data.SQLite;
using CaldeNo.Models;
using Newtonsoft.Json;
using Plugin.DeviceInfo;

namespace CaldeNo.Data
{
    public class RegisterData
    {
        private static readonly WebService ws = new WebService();

        public static async void SendRegisterViews ()
        {
            if (!ClassConnectivity.CheckConnectivity(false)) return;

            // Null when the table does not exist, e.g. after a successful upload dropped it.
            IQueryable<ProductsViewsModel> table = SQLiteMethods.GetTable<ProductsViewsModel>("ProductsViews");
            if (table == null) return;
            var jsonResult = JsonConvert.SerializeObject(table);

            var content = new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("deviceid", CrossDeviceInfo.Current.Id),
                new KeyValuePair<string, string>("views", jsonResult)
            });
            var response = await ws.PostContentApi(Constants.ApiRegViews, content, 6);
            // Only the literal "true" from PostContentApi counts as accepted; on any other result
            // the rows stay and are sent again after the next view.
            if (response == "true") SQLiteMethods.Connection.DropTable<ProductsViewsModel>();
        }

        public static void SaveRegisterViews (ProductsModel item)
        {
            var views = new ProductsViewsModel
            {
                ProductID = item.ProductID,
                RecordDate = new ProductsViewsModel().DateNow()
            };
            // Recreates the table after an upload has dropped it.
            SQLiteMethods.Connection.CreateTable<ProductsViewsModel>();
            SQLiteMethods.Connection.Insert(views);
            
            SendRegisterViews();
        }
    }
}
