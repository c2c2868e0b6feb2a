/*
 * Shows a driving route from the user's current location to the item's destination, with overlay
 * buttons to locate, change map type and zoom, an optional distance and duration panel, and a
 * toolbar menu for external maps or sharing. The constructor shows a loading dialog, and one
 * second later MainView builds the layout and the toolbar, then awaits MapTask, which gets a
 * location fix and sets the pin and the route. The map field is created in CreateMap and read by
 * every later step, so CreateCalculation and the button handlers need it to exist first.
 * myPosition starts from the geolocator fix and is then updated by UserLocationChanged, while
 * toPosition stays fixed from item.
 */
using System;
using Acr.UserDialogs;
using CaldeNo.Class;
using CaldeNo.CustomRenderer;
using CaldeNo.Helpers;
using CaldeNo.Lang;
using CaldeNo.Maps.CustomRenderer;
using Plugin.ExternalMaps;
using TK.CustomMap;
using TK.CustomMap.Overlays;
using Xamarin.Forms;
using Plugin.ExternalMaps.Abstractions;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Position = Plugin.Geolocator.Abstractions.Position;

namespace CaldeNo.Maps
{
    public class MapView : CustomContentView
    {
        #region Fields and Properties

        /// <summary>
        /// Assigned in CreateMap; every method that reads it runs after MainView has called
        /// CreateMap.
        /// </summary>
        private CustomMap map;
        /// <summary>
        /// Page whose toolbar receives the menu item added in CreateToolbar.
        /// </summary>
        private readonly Page page;
        private readonly MapModel item;

        /// <summary>
        /// User's position: set from the geolocator in MapTask and updated by
        /// MapOnUserLocationChanged; button 1 recentres on it.
        /// </summary>
        private TK.CustomMap.Position myPosition;
        private TK.CustomMap.Position toPosition;

        #endregion
        
        public MapView(Page page, MapModel item)
        {
            this.page = page;
            this.item = item;

            toPosition = item.ToPosition;
            
            // The dialog stays up until MapTask's timers or one of the route calculation handlers
            // hides it.
            UserDialogs.Instance.ShowLoading(MultiLanguage.Loading);
            
            // Returning false makes the timer fire only once, so the view is built a single time,
            // one second after construction.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                MainView();
                return false;
            });
        }

        #region Private methods

        private async System.Threading.Tasks.Task MapTask()
        {
            Position xPos = await ClassGeoLocator.GeoLocator(10, true, true);
            // Null means no fix was obtained; the view then hides the dialog and closes itself by
            // popping the navigation stack.
            if (xPos == null)
            {
                UserDialogs.Instance.HideLoading();
                await Navigation.PopAsync();
                return;
            }

            myPosition =
                new TK.CustomMap.Position(xPos.Latitude, xPos.Longitude);

            try
            {
                // Anchor (0.5, 0.5) centres the pin image on the destination.
                var pin = new TKCustomMapPin
                {
                    Position = toPosition,
                    Title = item.Name,
                    Anchor = new Point(0.5, 0.5),
                    ShowCallout = true
                };

                // Driving route from the user's fix to the destination, drawn in the primary
                // colour, 4 units wide on Android and 2 elsewhere.
                var route = new TKRoute
                {
                    Source = myPosition,
                    Destination = toPosition,
                    TravelMode = TKRouteTravelMode.Driving,
                    Color = Color.FromHex(AppConstants.ColorPrimary),
                    LineWidth = Device.RuntimePlatform.Equals("Android") ? 4 : 2
                };

                // Replacing the collections rather than adding to them leaves exactly one pin and
                // one route; the RouteCalculationFinished and RouteCalculationFailed handlers from
                // CreateCalculation update the panel for this route.
                map.Pins = new[] {pin};
                map.Routes = new[] {route};
                
                // With a calculation panel, the dialog is hidden by a route handler or, at the
                // latest, 1 + 7 = 8 seconds after the pin and route are set; without one it is
                // hidden after one second.
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    if (item.IsCalculation)
                    {
                        Device.StartTimer(TimeSpan.FromSeconds(7), () =>
                        {
                            UserDialogs.Instance.HideLoading();
                            return false;
                        });
                    }   
                    else
                    {
                        UserDialogs.Instance.HideLoading();
                    }
                    return false;
                });
            }
            catch (Exception e)
            {
                // Only logged; the view keeps the content MainView already set.
                DebugMethods.WtLine("EXCEPTION (MAP TASK) {0}", e.Message);
            }
        }

        private async void MainView()
        {
            // Order matters: CreateMap assigns map before CreateCalculation subscribes to its
            // route events, and MapTask runs only after Content is set.
            CustomStackLayout mainLayout = new CustomStackLayout();

            mainLayout.Children.Add(CreateMap());
            if (item.IsCalculation) mainLayout.Children.Add(CreateCalculation());

            CreateToolbar();

            Content = mainLayout;

            await MapTask();
        }

        private CustomGrid CreateMap()
        {
            // One star cell shared by the map and the four button grids, so the buttons float over
            // the map and are placed only by their own alignment and margins.
            CustomGrid mapGrid = new CustomGrid
            {
                RowDefinitions = {new RowDefinition {Height = GridLength.Star}},
                ColumnDefinitions = {new ColumnDefinition {Width = GridLength.Star}},
            };

            map = new CustomMap();
            // MapReady recentres on the destination, replacing CustomMap's default centre at (0,
            // 0).
            map.MapReady += MapOnMapReady;
            map.UserLocationChanged += MapOnUserLocationChanged;
            
            mapGrid.Children.Add(map);
            
            // Buttons 1 and 2 stack at the top (margins 8 and 58), 3 and 4 at the bottom (53 and
            // 8), all on the right; the number string selects the action in OnClicked.
            mapGrid.Children.Add(CreateButton("1", "location.png", 8, LayoutOptions.Start));
            mapGrid.Children.Add(CreateButton("2", "layers.png", 58, LayoutOptions.Start));
            mapGrid.Children.Add(CreateButton("3", "plus.png", 53, LayoutOptions.End));
            mapGrid.Children.Add(CreateButton("4", "minus.png", 8, LayoutOptions.End));

            return mapGrid;
        }

        private void MapOnMapReady(object sender, EventArgs args)
        {
            map.MapRegion = MapSpan.FromCenterAndRadius(toPosition, Distance.FromMeters(150));
        }

        private void MapOnUserLocationChanged(object sender, TKGenericEventArgs<TK.CustomMap.Position> args)
        {
            myPosition = args.Value;
        }

        private CustomGrid CreateButton(string number, string source, int vertical, LayoutOptions option)
        {
            // Thickness(8, vertical) gives 8 on left and right and the given value on top and
            // bottom.
            CustomGrid gridButton = new CustomGrid
            {
                Margin = new Thickness(8, vertical),
                VerticalOptions = option,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };

            // Button and image share one cell; the image is added last so it draws on top, and
            // because it is input-transparent, taps still reach the button.
            CustomButtonMap button = new CustomButtonMap
            {
                Margin = new Thickness(10),
                BackgroundColor = Color.FromHex(AppConstants.ColorPrimary),
                Opacity = 0.8,
                VerticalOptions = option,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Command = new Command(() => OnClicked(number))
            };

            CustomImageMap image = new CustomImageMap
            {
                Source = source,
                Margin = new Thickness(16),
                VerticalOptions = option,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            
            gridButton.Children.Add(button);
            gridButton.Children.Add(image);
            
            return gridButton;
        }

        private async void OnClicked(string number)
        {
            // Dispatches on the string passed by CreateButton; any other value does nothing.
            switch (number)
            {
                case "1":
                    // Recentres on myPosition at 150 m, the same radius used when the map becomes
                    // ready.
                    map.MoveToMapRegion(MapSpan.FromCenterAndRadius(myPosition, Distance.FromMeters(150)), true);
                    break;
                case "2":
                    string[] mapType = {MultiLanguage.Normal, MultiLanguage.Hybrid, MultiLanguage.Satellite};
                    string mType = await UserDialogs.Instance.ActionSheetAsync(null, MultiLanguage.Cancel, null, null,
                        mapType);

                    // Any result other than the three localized labels, such as cancel, leaves the
                    // map type unchanged.
                    if (mType == MultiLanguage.Normal) map.MapType = MapType.Street;
                    else if (mType == MultiLanguage.Hybrid) map.MapType = MapType.Hybrid;
                    else if (mType == MultiLanguage.Satellite) map.MapType = MapType.Satellite;

                    break;
                case "3":
                    // Zoom in halves the radius while it is above 15 m: 150 → 75 → 37.5 → 18.75 →
                    // 9.375, after which the button has no effect.
                    if (map.MapRegion.Radius.Meters > 15)
                    {
                        var value = map.MapRegion.Radius.Meters;
                        map.MoveToMapRegion(MapSpan.FromCenterAndRadius(map.MapRegion.Center,
                            Distance.FromMeters((value /= 2))), animated: false);
                    }

                    break;
                case "4":
                    // Zoom out doubles the radius while it is below 2,500,000 m, so the largest
                    // reachable radius stays under 5,000,000 m; both zooms keep the current centre
                    // and skip animation.
                    if (map.MapRegion.Radius.Meters < 2500000)
                    {
                        var value = map.MapRegion.Radius.Meters;
                        map.MoveToMapRegion(MapSpan.FromCenterAndRadius(map.MapRegion.Center,
                            Distance.FromMeters((value *= 2))), animated: false);
                    }

                    break;
            }
        }
        
        private CustomStackLayout CreateCalculation()
        {
            // Hidden until a route calculation succeeds, and hidden again if one fails.
            CustomStackLayout layout = new CustomStackLayout
            {
                Padding = new Thickness(16, 5, 16, 5),
                BackgroundColor = Color.FromHex(AppConstants.ColorPrimary),
                VerticalOptions = LayoutOptions.End,
                Orientation = StackOrientation.Horizontal,
                IsVisible = false
            };
            
            // Placeholder text until RouteCalculationFinished replaces it.
            CustomLabel distance = new CustomLabel
            {
                Text = MultiLanguage.Distance + ":" + "\n" + "0" + "km",
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center
            };

            CustomLabel duration = new CustomLabel
            {
                Text = MultiLanguage.Duration + ":" + "\n" + "0 min",
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center
            };
            
            layout.Children.Add(CreateLayout(distance, "distance.png"));
            layout.Children.Add(CreateLayout(duration, "duration.png"));
            
            // Subscribed here so the handlers can capture the panel and its labels; this needs map
            // to exist already.
            map.RouteCalculationFinished += (s, e) =>
            {
                // Distance is divided as metres: 12345 → 12.345 → "12.3km".
                string valueDistance = (e.Value.Distance / 1000).ToString("##0.0");
                distance.Text = MultiLanguage.Distance + ':' + "\n" + valueDistance + "km";

                // TravelTime is divided as seconds: 3000 → 50 → "50 min"; 8400 → 140, above 60, so
                // 140 / 60 ≈ 2.33 → "2 hr", since "##" keeps no decimals.
                double valueDuration = (e.Value.TravelTime / 60);
                if (valueDuration <= 60)
                {
                    duration.Text = MultiLanguage.Duration + ':' + "\n" + valueDuration.ToString("0") + " min";
                }
                else
                {
                    valueDuration /= 60;
                    duration.Text = MultiLanguage.Duration + ':' + "\n" + valueDuration.ToString("##") + " hr";
                }

                layout.IsVisible = true;
                // Either route handler hides the loading dialog, which can happen before MapTask's
                // 8-second timer.
                UserDialogs.Instance.HideLoading();
            };

            map.RouteCalculationFailed += (s, e) =>
            {
                DebugMethods.WtLine("ERROR (CALCULATION FAILED)");
                layout.IsVisible = false;
                UserDialogs.Instance.HideLoading();
            };

            return layout;
        }

        /// <summary>
        /// Icon followed by its label in one horizontal row; used for both the distance and the
        /// duration entries.
        /// </summary>
        private CustomStackLayout CreateLayout(CustomLabel label, string source)
        {
            CustomStackLayout layout = new CustomStackLayout
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal
            };

            CustomImage image = new CustomImage
            {
                Margin = new Thickness(0, 0, 10, 0),
                Source = source,
                HeightRequest = 30,
                VerticalOptions = LayoutOptions.Center
            };

            layout.Children.Add(image);
            layout.Children.Add(label);

            return layout;
        }

        private void CreateToolbar()
        {
            ToolbarItem menu = new ToolbarItem
            {
                Icon = "toolbar_menu.png"
            };
            
            menu.Clicked += async (sender, args) =>
            {
                // Choices are compared by their localized text; null returns early, and any other
                // result, such as cancel, matches neither branch.
                string[] actions = {MultiLanguage.GoogleMaps, MultiLanguage.Share};
                string action = await UserDialogs.Instance.ActionSheetAsync(null, MultiLanguage.Cancel, null, null, actions);
                if(action == null) return;
                if (action == MultiLanguage.GoogleMaps)
                {
                    // Opens the destination in the external maps app with walking directions,
                    // reading item.ToPosition rather than the map's state.
                    await CrossExternalMaps.Current.NavigateTo(item.Name, item.ToPosition.Latitude, item.ToPosition.Longitude, NavigationType.Walking);
                }
                else if(action == MultiLanguage.Share)
                {
                    // The place name is escaped whole, so characters such as & or # stay in the query.
                    string place = Uri.EscapeDataString(item.Name);
                    // ToString follows the current culture, so a decimal comma is replaced: "45,5"
                    // becomes "45.5" in the shared link.
                    string lat = item.ToPosition.Latitude.ToString().Replace(",", ".");
                    string lng = item.ToPosition.Longitude.ToString().Replace(",", ".");
                    
                    await CrossShare.Current.Share(new ShareMessage
                    {
                        Text = $"maps.google.com/maps?q={place}@{lat},{lng}",
                    });
                }
            };
            
            // Added to the page passed in, not to this view; each MapView adds its own menu item.
            page.ToolbarItems.Add(menu);
        }
        #endregion
    }
}
