/*
 * Adds tap handling to a view so that a row of such views works as a star rating. Every instance
 * is filed into a shared static set. New instances fill the default list five at a time, and
 * setting a GroupName moves an instance into a named list in StarGroups. A tap on a star, or
 * setting Stars on any member, walks that star's set in order: it stars each member up to the
 * chosen position, unstars the rest, and writes the same Rating and an IsSended flag to each one.
 * Because the sets are static, the order in which behaviors are built and named decides which
 * stars form one control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CaldeNo.Class;
using Xamarin.Forms;

namespace CaldeNo.CView.RatingStars
{
    public class RatingStarsBehavior : Behavior<View>
    {
        /// <summary>
        /// This default set is shared by every instance. Once it holds five stars it is replaced by
        /// a new list, not cleared, so the earlier stars keep the old list through their set field.
        /// </summary>
        static List<RatingStarsBehavior> DefaultBehaviors = new List<RatingStarsBehavior>();
        /// <summary>
        /// Named sets keyed by GroupName, shared by all instances.
        /// </summary>
        static Dictionary<string, List<RatingStarsBehavior>> StarGroups = new Dictionary<string, List<RatingStarsBehavior>>();
        readonly TapGestureRecognizer tapRecognizer = new TapGestureRecognizer();
        /// <summary>
        /// The set this star was filed in, so a later control never takes its place.
        /// </summary>
        List<RatingStarsBehavior> set;

        /// <summary>
        /// Both change handlers write this to every star in the set: the chosen 1-based position,
        /// or 0.
        /// </summary>
        public static readonly BindableProperty RatingProperty =
            BindableProperty.Create("Rating", typeof(int), typeof(RatingStarsBehavior), 0, BindingMode.OneWay, null);

        public static readonly BindableProperty IsSendedProperty =
            BindableProperty.Create("IsSended", typeof(bool), typeof(RatingStarsBehavior), false, BindingMode.OneWay, null);

        public static readonly BindableProperty GroupNameProperty =
            BindableProperty.Create("GroupName", typeof(string), typeof(RatingStarsBehavior), null, BindingMode.OneWay, null, OnGroupNameChanged);

        /// <summary>
        /// The default of -1 means no star is chosen. The change callback fires only when the value
        /// differs from the current one, so setting the same Stars value twice does nothing.
        /// </summary>
        public static readonly BindableProperty StarsProperty =
            BindableProperty.Create("Stars", typeof(int), typeof(RatingStarsBehavior), -1, BindingMode.OneWay, null, OnStarsChanged);

        public static readonly BindableProperty IsStarredProperty =
            BindableProperty.Create("IsStarred", typeof(bool), typeof(RatingStarsBehavior), false, BindingMode.OneWay, null, OnIsStarredChanged);

        /// <summary>
        /// Compared with the chosen position when IsSended is computed; nothing in this class sets
        /// it.
        /// </summary>
        public int Number { get; set; }

        public int Rating
        {
            set => SetValue(RatingProperty, value);
            get => (int)GetValue(RatingProperty);
        }

        public bool IsSended
        {
            set => SetValue(IsSendedProperty, value);
            get => (bool)GetValue(IsSendedProperty);
        }

        public string GroupName
        {
            set => SetValue(GroupNameProperty, value);
            get => (string)GetValue(GroupNameProperty);
        }

        static void OnGroupNameChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The star leaves the set it was filed in, the default one from the constructor.
            var star = (RatingStarsBehavior)bindable;
            // This relies on set already pointing at the list that holds this star, which the
            // constructor ensures.
            star.set.Remove(star);

            // A group or default list that already holds five stars is a finished control, so the
            // next star opens a fresh set; only the finished groups leave the dictionary.
            foreach (var full in StarGroups.Where(a => a.Value.Count.Equals(5)).ToList()) StarGroups.Remove(full.Key);
            if (DefaultBehaviors.Count.Equals(5)) DefaultBehaviors = new List<RatingStarsBehavior>();

            var groupName = (string)newValue;
            // An empty or null name files the star under the default set.
            if (string.IsNullOrEmpty(groupName))
            {
                DefaultBehaviors.Add(star);
                star.set = DefaultBehaviors;
            }
            else
            {
                List<RatingStarsBehavior> list;
                if (StarGroups.ContainsKey(groupName))
                {
                    list = StarGroups[groupName];
                }
                else
                {
                    list = new List<RatingStarsBehavior>();
                    StarGroups.Add(groupName, list);
                }
                list.Add(star);
                star.set = list;
            }
        }

        public int Stars
        {
            set => SetValue(StarsProperty, value);
            get => (int)GetValue(StarsProperty);
        }

        /// <summary>
        /// Applies a Stars value to the whole set of the star it was set on. For example, with five
        /// stars and Stars = 3, positions 1 and 2 meet stars &gt; starNumber and position 3 meets
        /// equality, so all three are starred. Positions 4 and 5 are unstarred, and every star gets
        /// Rating 3.
        /// </summary>
        static void OnStarsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var behaviors = ListBehavior((RatingStarsBehavior)bindable);
            var stars = (int)newValue;
            var starNumber = 1;
            // 0 unless Stars matches a position, so out-of-range values such as the default -1 or 7
            // leave Rating 0.
            var starred = stars >= 1 && stars <= behaviors.Count() ? stars : 0;

            foreach (var behavior in behaviors)
            {
                // Only one of the three comparisons can be true, so exactly one branch runs for
                // each star.
                if (stars > starNumber)
                {
                    // When this turns a star from off to on, OnIsStarredChanged runs for that star
                    // and walks the same set again.
                    behavior.IsStarred = true;
                }

                if (stars == starNumber)
                {
                    behavior.IsStarred = true;
                }

                if (stars < starNumber)
                {
                    behavior.IsStarred = false;
                }

                // IsSended is false only at position 5, and only when that star's Number equals
                // the chosen value. For example, Stars = 5 on a fifth star whose Number is 5 gives
                // false there and true at positions 1 to 4.
                behavior.IsSended = behavior.Number != starred || starNumber != 5;
                behavior.Rating = starred;
                starNumber++;
            }
        }

        public bool IsStarred
        {
            set => SetValue(IsStarredProperty, value);
            get => (bool)GetValue(IsStarredProperty);
        }

        /// <summary>
        /// Runs its work only when IsStarred turns on; a change to false returns at once.
        /// </summary>
        static void OnIsStarredChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bool)newValue) return;

            var behavior = (RatingStarsBehavior)bindable;
            var behaviors = ListBehavior(behavior);
            var foundOne = false;
            var starNumber = 1;
            // 1-based position of the tapped star in its set, so the third star gives 3; the
            // result is 0 if the star is not in the set.
            var starred = behaviors.ToList().IndexOf(behavior) + 1;

            // Stars before the chosen one are turned on, the chosen one is turned on, and the
            // stars after it are turned off. Each time another star switches on, this handler runs
            // again for that star, so one tap can walk the set several times.
            foreach (var star in behaviors)
            {
                if (star != behavior && foundOne == false)
                {
                    star.IsStarred = true;
                }

                if (star == behavior)
                {
                    foundOne = true;
                    star.IsStarred = true;
                }

                if (star != behavior & foundOne)
                {
                    star.IsStarred = false;
                }

                // Uses the same IsSended rule as OnStarsChanged, with the tapped star's position
                // as the chosen value.
                star.IsSended = star.Number != starred || starNumber != 5;
                star.Rating = starred;
                starNumber++;
            }
        }

        /// <summary>
        /// A star's set is its own default or named list, which may no longer be the current
        /// DefaultBehaviors.
        /// </summary>
        static IEnumerable<RatingStarsBehavior> ListBehavior(RatingStarsBehavior behavior)
        {
            return behavior.set;
        }

        /// <summary>
        /// Files each new instance into the default set and starts a new list once the current one
        /// has five, so stars built in runs of five form separate controls.
        /// </summary>
        public RatingStarsBehavior()
        {
            if (DefaultBehaviors.Count.Equals(5)) DefaultBehaviors = new List<RatingStarsBehavior>();
            DefaultBehaviors.Add(this);
            set = DefaultBehaviors;
        }

        /// <summary>
        /// The recognizer is a field of each instance, so OnDetachingFrom removes the same object
        /// that was added here.
        /// </summary>
        protected override void OnAttachedTo(View view)
        {
            tapRecognizer.Command = new Command(OnTapRecognizerTapped);
            view.GestureRecognizers.Add(tapRecognizer);
        }

        protected override void OnDetachingFrom(View view)
        {
            view.GestureRecognizers.Remove(tapRecognizer);
        }

        public void OnTapRecognizerTapped()
        {
            // A tap does nothing when ClassConnectivity.CheckConnectivity returns false.
            if (!ClassConnectivity.CheckConnectivity()) return;
            // Setting false first makes the next true a real change, so the IsStarred callback
            // fires even when this star is already starred; the callback returns early for the
            // false step.
            IsStarred = false;
            IsStarred = true;
        }
    }
}
