/*
 * Builds the start screen, a full-screen background image with a bottom-left Menu button that
 * sends an OpenMaster message, and starts the app's startup work. The constructor hides the
 * navigation bar and queues MainTask on the main thread. MainTask awaits the version check, then
 * the data bootstrap, and then queues the view registration. Each time the page appears it sets
 * the orientation by device type.
 */
using System;
using Acr.UserDialogs;
using CaldeNo.Class.ClassMessaging;
using CaldeNo.CustomRenderer;
using CaldeNo.DepServices;
using CaldeNo.Data;
using CaldeNo.Lang;
using Xamarin.Forms;

namespace CaldeNo.CPage
{
    public class HomePage : CustomContentPage
    {
        bool turnback = true;

        public HomePage()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            MainView();

            Device.BeginInvokeOnMainThread(MainTask);
        }

        /// <summary>
        /// The second Init starts only after the first completes, and SendRegisterViews is queued
        /// on the main thread only after both have finished.
        /// </summary>
        public async void MainTask()
        {
            await LatestVersion.Init();
            await BootstrapData.Init();

            Device.BeginInvokeOnMainThread(() =>
             {
                 RegisterData.SendRegisterViews();
             });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance: phones are forced to portrait, tablets get
            // ForceUnspecified, and other idioms are left as they are.
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    DependencyService.Get<IOrientationHandler>().ForcePortrait();
                    break;
                case TargetIdiom.Tablet:
                    DependencyService.Get<IOrientationHandler>().ForceUnspecified();
                    break;
                default:
                    break;
            }
        }

        public void MainView()
        {
            var grid = new CustomGrid();

            var background = new CustomImage()
            {
                Source = "intro.jpg",
                Aspect = Aspect.Fill,
            };

            // The 92-unit bottom margin lifts the button box off the bottom edge, and End with
            // Start places it at the lower left.
            var boxbutton = new CustomGrid
            {
                Margin = new Thickness(0,0,0,92),
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Start,
            };

            var btn = new CustomButton()
            {
                WidthRequest = 140,
                Command = new Command(() =>
                {
                    MessagingCenter.Send(new OpenMaster(), OpenMaster.Key);
                }),
            };

            var stack = new CustomStackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                InputTransparent = true,
            };

            var icon = new CustomIcon()
            {
                Margin = new Thickness(15, 0, 0, 0),
                Source = "menu.png",
                WidthRequest = 25,
                HorizontalOptions = LayoutOptions.Start,
                IsEnabled = false,
                InputTransparent = true,
            };

            var label = new CustomLabel()
            {
                Margin = new Thickness(18, 0, 0, 0),
                Text = "Menu",
                TextColor = Color.White,
                FontSize = 18,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                InputTransparent = true,
            };

           

            grid.Children.Add(background);

            grid.Children.Add(new CustomBoxStatusBar());

            grid.Children.Add(boxbutton);
            boxbutton.Children.Add(btn);
            // stack is added after btn, so it is drawn on top of the button in the same cell; its
            // InputTransparent lets taps fall through to the button underneath.
            boxbutton.Children.Add(stack);

            stack.Children.Add(icon);
            stack.Children.Add(label);

            Content = grid;
        }

        /// <summary>
        /// The first press shows the exit toast and returns true to consume it; every later press
        /// returns false, so the platform handles back.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (turnback)
            {
                UserDialogs.Instance.Toast(MultiLanguage.Exit);
                turnback = false;
            }
            else
            {
                return false;
            }

            return true;
        }
    }
}
