/*
 * Base for the order view models: holds display texts, sizes and button visibility flags as
 * bindable properties, and looks up a data store for the item type T from the dependency service.
 * Every setter returns early when the new value equals the stored one, so OnPropertyChanged fires
 * only on a real change and bound views are not refreshed for identical assignments. Strings
 * compare ordinally, doubles and bools with ==. Each instance keeps its own values and no state is
 * shared.
 */
using System;
using VorbestellApp.Core;

namespace VorbestellAPP.ViewModels
{
    /// <summary>
    /// Abstract with a protected constructor, so only subclasses are created; T chooses which
    /// IDataStore registration DataStore looks up.
    /// </summary>
    public abstract class MensaOrderBaseViewModel<T> : CoreBaseViewModel
    {
        private string _FZUeb1 = string.Empty;
        private string _FZTimespanBT = string.Empty;
        private bool _IsVisibleAusweisButton;
        private bool _IsVisibleEbonButton;
        private bool _IsVisibleNachrichtenButton;
        /// <summary>
        /// Starts at 368 + 16 = 384 until a subclass or binding assigns another width.
        /// </summary>
        private double _WidthAusweis = 368 + 16;
        private double _HeightTimespanBT = 30;
        /// <summary>
        /// Starts at 180 + 180 = 360.
        /// </summary>
        private double _HeightFQR = 180 + 180;
        private string _FZErklaerung = string.Empty;
        private string _FZUebFQRCode = string.Empty;
        private string _TSFontfamily = string.Empty;
        private string _FZAblaufzeit = string.Empty;
        private string _FZCustomername = string.Empty;
        private string _QRCode_Size = string.Empty;
        protected MensaOrderBaseViewModel() { }

        /// <summary>
        /// Looked up from DependencyService on every read rather than kept in a field, so each
        /// access returns whatever is registered for IDataStore&lt;T&gt; at that moment.
        /// </summary>
        public IDataStore<T> DataStore => DependencyService.Get<IDataStore<T>>();

        public string TSFontfamily
        {
            get => _TSFontfamily;
            set
            {
                // Ordinal comparison looks at the characters only, so changing "Arial" to "arial"
                // notifies, while an equal string, or null over a null field, returns at once.
                if (string.Equals(_TSFontfamily, value, StringComparison.Ordinal))
                    return;

                if (_TSFontfamily != value)
                {
                    {
                        _TSFontfamily = value;
                        OnPropertyChanged(nameof(TSFontfamily));
                    }
                }
            }
        }
        /// <summary>
        /// Same early-return rule as TSFontfamily; starts empty, so the first non-empty assignment
        /// notifies.
        /// </summary>
        public string FZUeb1
        {
            get => _FZUeb1;
            set
            {
                if (string.Equals(_FZUeb1, value, StringComparison.Ordinal))
                    return;

                if (_FZUeb1 != value)
                {
                    {
                        _FZUeb1 = value;
                        OnPropertyChanged(nameof(FZUeb1));
                    }
                }
            }
        }
        public string FZTimespanBT
        {
            get => _FZTimespanBT;
            set
            {
                if (string.Equals(_FZTimespanBT, value, StringComparison.Ordinal))
                    return;

                if (_FZTimespanBT != value)
                {
                    {
                        _FZTimespanBT = value;
                        OnPropertyChanged(nameof(FZTimespanBT));
                    }
                }
            }
        }
        /// <summary>
        /// Doubles compare with exact ==: assigning 30 again returns early, while 30.5 notifies.
        /// NaN never equals itself, so each NaN assignment notifies even when the field already
        /// holds NaN.
        /// </summary>
        public double HeightTimespanBT
        {
            get => _HeightTimespanBT;
            set
            {
                if (_HeightTimespanBT == value)
                    return;

                if (_HeightTimespanBT != value)
                {
                    _HeightTimespanBT = value;
                    OnPropertyChanged(nameof(HeightTimespanBT));
                }
            }
        }
        /// <summary>
        /// Exact comparison as in HeightTimespanBT; assigning 384 again does nothing.
        /// </summary>
        public double WidthAusweis
        {
            get => _WidthAusweis;
            set
            {
                if (_WidthAusweis == value)
                    return;

                if (_WidthAusweis != value)
                {
                    _WidthAusweis = value;
                    OnPropertyChanged(nameof(WidthAusweis));
                }
            }
        }
        /// <summary>
        /// Assigning 360 again returns early; any other value, however close, notifies.
        /// </summary>
        public double HeightFQR
        {
            get => _HeightFQR;
            set
            {
                if (_HeightFQR == value)
                    return;

                if (_HeightFQR != value)
                {
                    _HeightFQR = value;
                    OnPropertyChanged(nameof(HeightFQR));
                }
            }
        }
        /// <summary>
        /// Starts empty; assigning string.Empty again returns early without a notification.
        /// </summary>
        public string FZErklaerung
        {
            get => _FZErklaerung;
            set
            {
                if (string.Equals(_FZErklaerung, value, StringComparison.Ordinal))
                    return;

                if (_FZErklaerung != value)
                {
                    {
                        _FZErklaerung = value;
                        OnPropertyChanged(nameof(FZErklaerung));
                    }
                }
            }
        }
        public string FZUebFQRCode
        {
            get => _FZUebFQRCode;
            set
            {
                if (string.Equals(_FZUebFQRCode, value, StringComparison.Ordinal))
                    return;

                if (_FZUebFQRCode != value)
                {
                    {
                        _FZUebFQRCode = value;
                        OnPropertyChanged(nameof(FZUebFQRCode));
                    }
                }
            }
        }
        public string FZAblaufzeit
        {
            get => _FZAblaufzeit;
            set
            {
                if (string.Equals(_FZAblaufzeit, value, StringComparison.Ordinal))
                    return;

                if (_FZAblaufzeit != value)
                {
                    {
                        _FZAblaufzeit = value;
                        OnPropertyChanged(nameof(FZAblaufzeit));
                    }
                }
            }
        }
        /// <summary>
        /// Starts empty like the other text fields; assigning null over an empty field notifies,
        /// since null and empty differ ordinally.
        /// </summary>
        public string FZCustomername
        {
            get => _FZCustomername;
            set
            {
                if (string.Equals(_FZCustomername, value, StringComparison.Ordinal))
                    return;

                if (_FZCustomername != value)
                {
                    {
                        _FZCustomername = value;
                        OnPropertyChanged(nameof(FZCustomername));
                    }
                }
            }
        }
        /// <summary>
        /// Kept as a string and compared ordinally, so "180" and "180.0" count as different values
        /// and switching between them notifies.
        /// </summary>
        public string QRCode_Size
        {
            get => _QRCode_Size;
            set
            {
                if (string.Equals(_QRCode_Size, value, StringComparison.Ordinal))
                    return;

                if (_QRCode_Size != value)
                {
                    _QRCode_Size = value;
                    OnPropertyChanged(nameof(QRCode_Size));
                }
            }
        }
        /// <summary>
        /// Starts false, the bool default, so a bound view sees false until something assigns true.
        /// </summary>
        public bool IsVisibleAusweisButton
        {
            get => _IsVisibleAusweisButton;
            set
            {
                if (_IsVisibleAusweisButton == value)
                    return;

                if (_IsVisibleAusweisButton != value)
                {
                    _IsVisibleAusweisButton = value;
                    OnPropertyChanged(nameof(IsVisibleAusweisButton));
                }
            }
        }
        /// <summary>
        /// Same rule as IsVisibleAusweisButton: only a flip from false to true or back notifies.
        /// </summary>
        public bool IsVisibleNachrichtenButton
        {
            get => _IsVisibleNachrichtenButton;
            set
            {
                if (_IsVisibleNachrichtenButton == value)
                    return;

                if (_IsVisibleNachrichtenButton != value)
                {
                    _IsVisibleNachrichtenButton = value;
                    OnPropertyChanged(nameof(IsVisibleNachrichtenButton));
                }
            }
        }
        public bool IsVisibleEbonButton
        {
            get => _IsVisibleEbonButton;
            set
            {
                if (_IsVisibleEbonButton == value)
                    return;

                if (_IsVisibleEbonButton != value)
                {
                    _IsVisibleEbonButton = value;
                    OnPropertyChanged(nameof(IsVisibleEbonButton));
                }
            }
        }
    }
}
