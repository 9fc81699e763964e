/*
 * Extends the MAUI Switch with bindable color, thumb-image and toggle properties. Each property
 * defaults to TwoWay binding, so a binding without an explicit mode writes back to its source.
 * Each CLR setter compares against the current value and only then stores it and raises a change
 * notification.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace VorbestellAPP
{
    public class MySwitchClass : Switch
    {
        #region Binding

        /// <summary>
        /// default(Color) is null because Color is a class, so an unbound color reads as null.
        /// </summary>
        public static readonly BindableProperty SwitchOffColorProperty =
            BindableProperty.Create(propertyName: nameof(SwitchOffColor),
                                           returnType: typeof(Color),
                                           declaringType: typeof(MySwitchClass),
                                           defaultValue: default(Color),
                                           defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty SwitchOnColorProperty =
           BindableProperty.Create(propertyName: nameof(SwitchOnColor),
                                          returnType: typeof(Color),
                                          declaringType: typeof(MySwitchClass),
                                          defaultValue: default(Color),
                                          defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty SwitchThumbColorProperty =
            BindableProperty.Create(propertyName: nameof(SwitchThumbColor),
                                           returnType: typeof(Color),
                                           declaringType: typeof(MySwitchClass),
                                           defaultValue: default(Color),
                                           defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty SwitchThumbColorOffProperty =
            BindableProperty.Create(propertyName: nameof(SwitchThumbColorOff),
                                           returnType: typeof(Color),
                                           declaringType: typeof(MySwitchClass),
                                           defaultValue: default(Color),
                                           defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Defaults to an empty string, not null.
        /// </summary>
        public static readonly BindableProperty SwitchThumbImageProperty =
            BindableProperty.Create(propertyName: nameof(SwitchThumbImage),
                                           returnType: typeof(string),
                                           declaringType: typeof(MySwitchClass),
                                           defaultValue: string.Empty,
                                           defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// This registers the property name SwitchIsToggled. It starts as true, unlike the base
        /// IsToggled.
        /// </summary>
        public static readonly BindableProperty SwitchIsToggeledProperty =
            BindableProperty.Create(propertyName: nameof(SwitchIsToggled),
                                           returnType: typeof(bool),
                                           declaringType: typeof(MySwitchClass),
                                           defaultValue: true,
                                           defaultBindingMode: BindingMode.TwoWay);
        #endregion

        #region Accessors
        public Color SwitchOffColor
        {
            get => (Color)GetValue(SwitchOffColorProperty);
            set
            {
                // Equals is used because Color is a reference type. Equal values skip both
                // SetValue and the notification.
                if (!Equals(this.SwitchOffColor, value))
                {
                    SetValue(SwitchOffColorProperty, value);
                    // CallerMemberName supplies "SwitchOffColor" as the changed property's name.
                    OnPropertyChanged();
                }
            }
        }
        public Color SwitchOnColor
        {
            get => (Color)GetValue(SwitchOnColorProperty);
            set
            {
                if (!Equals(this.SwitchOnColor, value))
                {
                    SetValue(SwitchOnColorProperty, value);
                    OnPropertyChanged();
                }
            }
        }
        public Color SwitchThumbColor
        {
            get => (Color)GetValue(SwitchThumbColorProperty);
            set
            {
                if (!Equals(this.SwitchThumbColor, value))
                {
                    SetValue(SwitchThumbColorProperty, value);
                    OnPropertyChanged();
                }
            }
        }
        public Color SwitchThumbColorOff
        {
            get => (Color)GetValue(SwitchThumbColorOffProperty);
            set
            {
                if (!Equals(this.SwitchThumbColorOff, value))
                {
                    SetValue(SwitchThumbColorOffProperty, value);
                    OnPropertyChanged();
                }
            }
        }
        public string SwitchThumbImage
        {
            get => (string)GetValue(SwitchThumbImageProperty);
            set
            {
                // Uses an ordinal, case-sensitive comparison, so "On.png" and "on.png" count as
                // different.
                if (!string.Equals(this.SwitchThumbImage, value, StringComparison.Ordinal))
                {
                    SetValue(SwitchThumbImageProperty, value);
                    OnPropertyChanged();
                }
            }
        }
        public bool SwitchIsToggled
        {
            get => (bool)GetValue(SwitchIsToggeledProperty);
            set
            {
                // Value comparison on bool. Setting the same state again does nothing.
                if (this.SwitchIsToggled != value)
                {
                    SetValue(SwitchIsToggeledProperty, value);
                    OnPropertyChanged();
                }
            }
        }

        #endregion
    }
}
