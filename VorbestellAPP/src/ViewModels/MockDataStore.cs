/*
 * Keeps the app's user cards as an in-memory list of UserItem objects, built once from the device
 * Preferences and then edited in place. The constructor reads every preference key except five
 * reserved ones. It normalizes each stored profile string with ParceProfileData, writes it back,
 * and turns it into a card through MakeUserItem. MakeUserItem copies layout values from the single
 * UserItem that MakeItemParams builds out of the stored form settings and version thresholds. The
 * public add, update and delete methods change the list and write nothing to Preferences directly,
 * and most of them re-sort it by customer name afterwards. Cards are found by Id, a fresh GUID per
 * build, except in the last-update setters, which match on the preference Key.
 */
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using VorbestellAPP.Views;
using VorbestellAPP.Helpers;
using Microsoft.Maui.Storage;
using System.Text.Json;

namespace VorbestellAPP.ViewModels
{
    /// <summary>
    /// All methods share the list below. Only the three methods marked Synchronized lock the
    /// instance, so the remaining methods are not serialized against them or against each other.
    /// </summary>
    public class MockDataStore : IDataStore<UserItem>
    {
        /// <summary>
        /// Created first in the constructor and never replaced. GetItemsAsync and GetItemsSync hand
        /// out this same instance, so callers see later changes and can also change it.
        /// </summary>
        readonly List<UserItem> items;
        public MockDataStore()
        {
            // If anything below throws, the error is logged and the store keeps whatever cards
            // were already added, unsorted if the failure came before the final sort.
            try
            {
                items = new List<UserItem>();
                // Keys are read by position, up to the count that CountPreferenceKeys returns on
                // each pass of the loop.
                var arrKeys = DictionaryHelper.GetPreferenceKeys();
                string strPropdata = "";
                String s;
                // Built once and passed to every card, so all cards share layout values from one
                // read of the form settings.
                UserItem uit = MakeItemParams();
                for (var i = 0; i < DictionaryHelper.CountPreferenceKeys(); i++)
                {
                    s = arrKeys.ElementAt(i);
                    // These five keys are skipped; every other key is treated as holding one
                    // profile.
                    if ((!s.Equals("security")) && (!s.Equals("firebasetoken")) && (!s.Equals("MakeOrderPageFormParams")) && (!s.Equals("MyGuid")) && (!s.Equals("fromoldtonew")))
                    {
                        if (Preferences.ContainsKey(s))
                        {
                            // The value is run through ParceProfileData and written back under the
                            // same key before the card is built, so Preferences keeps the returned
                            // form.
                            strPropdata = Preferences.Get(s, string.Empty);
                            strPropdata = DiverseHelpers.ParceProfileData(strPropdata);
                            DictionaryHelper.WriteToPreference(s, strPropdata);
                            MakeUserItem(s, strPropdata, ref uit);
                        };
                    }
                }
                // Sorted once after all cards are in; see CompareByCustomername for the order.
                items.Sort(CompareByCustomername);
            }
            catch (Exception ex)
            {

                ErrorLogger.ShowErrorLog(true, ex.Message, "MockDataStore", "Konstruktor");
            }
         
        }


        /// <summary>
        /// Builds the shared card parameters from the stored form settings. If that key is missing,
        /// it returns a default UserItem. If anything throws, for example when the version's third
        /// part is not a number, because Convert.ToUInt16 then throws, it returns the parameters
        /// built so far.
        /// </summary>
        private UserItem MakeItemParams()
        {
            UserItem uiparams = new UserItem();
            try
            {
                // The loop looks only for the form-settings key and leaves at the first match
                // through the break at its end.
                var arrKeys = DictionaryHelper.GetPreferenceKeys();
                string strKey;
                SerializeJsonData<MensaOrderPageFormParams> uifp = null;
                for (var i = 0; i < DictionaryHelper.CountPreferenceKeys(); i++)
                {
                    strKey = arrKeys.ElementAt(i);

                    if (strKey.Equals("MakeOrderPageFormParams"))
                    {
                        uifp = new SerializeJsonData<MensaOrderPageFormParams>(Preferences.Get(strKey, string.Empty));
                        if (uifp!=null && uifp.deserializedData != null)
                        {
                            uifp.deserializedData.CheckData();
                            uiparams.UserFrameThickness = uifp.deserializedData.UserFrameThickness;
                            uiparams.FZGetKartenNrBT = uifp.deserializedData.FZGetKartenNrBT;
                            uiparams.FZDeleteBT = uifp.deserializedData.FZDeleteBT;
                            uiparams.FZUserLB = uifp.deserializedData.FZUserLB;
                            uiparams.FZUserLB2 = uifp.deserializedData.FZUserLB2;
                            uiparams.Fontfamily = uifp.deserializedData.Fontfamily;
                            uiparams.WidthRequestDeleteButton = uifp.deserializedData.WidthRequestDeleteButton;
                            uiparams.WidthRequestAusweisButton = uifp.deserializedData.WidthRequestAusweisButton;
                            // The two margin settings are stored as text and turned into Thickness
                            // values by FormsHelper.MakeThickness.
                            uiparams.ImgButtonMargin = FormsHelper.MakeThickness(uifp.deserializedData.ImgButtonMargin);
                            uiparams.CalViewPadding = FormsHelper.MakeThickness(uifp.deserializedData.CalViewPadding);

                            // Migration runs only when the stored AppVersion differs from the
                            // running version; with equal versions the copied values are returned
                            // as they are. A null stored AppVersion makes this call throw, which
                            // ends in the catch below.
                            if (!uifp.deserializedData.AppVersion.Equals(VersionTracking.CurrentVersion))
                            {
                                // A version with fewer than three dot-separated parts, such as
                                // "2.1", leaves the whole search loop, so no migration step runs
                                // and the copied values are returned.
                                string[] strArrVersion = uifp.deserializedData.AppVersion.Split('.');
                                if (strArrVersion.Count()<3)
                                {
                                    break;
                                }
                                // Every threshold tests the third version part as a number. For a
                                // stored "1.4.30" every step up to the food-button one applies:
                                // counters reset, avatar set, default width taken from the ID
                                // button width, food button shown. For "1.4.80" the first two are
                                // skipped, the default width comes from the device type, the
                                // calendar button is shown and the block for values above 78
                                // applies.
                                if (Convert.ToUInt16(strArrVersion[2]) <= 35)
                                {
                                    // AppVersion on the parameters is set only here; other stored
                                    // versions leave it as this method received it from the new
                                    // UserItem.
                                    uiparams.AppVersion = VersionTracking.CurrentVersion;
                                    // All counter texts are cleared, their badges hidden and their
                                    // colours made transparent, along with the cart and button
                                    // visibility flags.
                                    uiparams.FZUserLB = PageUtils.CountNameFontSize(16).ToString();
                                    uiparams.FZUserLB2 = "16";
                                    uiparams.Cntopennotification = "0";
                                    uiparams.Cntopenorder = "";
                                    uiparams.Cntopenorder_today = "";
                                    uiparams.Cntreceipts_today = "";
                                    uiparams.Cnt_receipt_unread = "";
                                    uiparams.Cnt_receipt_total = "";
                                    uiparams.Cnt_notification_unread = "";
                                    uiparams.IsVisibleCntopenorder = false;
                                    uiparams.IsVisibleCntopenorder_today = false;
                                    uiparams.IsVisibleCntreceipts_today = false;
                                    uiparams.IsVisibleCntopennotification = false;
                                    uiparams.IsVisibleCnt_receipt_total = false;
                                    uiparams.IsVisibleCnt_receipt_unread = false;
                                    uiparams.IsVisibleCnt_notification_unread = false;
                                    uiparams.IsVisibleImageWK = false;
                                    uiparams.BG_Color_Cntopennotification = "Transparent";
                                    uiparams.Border_Color_Cntopennotification = "Transparent";
                                    uiparams.Border_Color_UserZeile3 = "Transparent";
                                    uiparams.BG_Color_UserZeile3 = "Transparent";
                                    uiparams.Border_Color_Warenkorb = "Transparent";
                                    uiparams.BG_Color_Warenkorb = "Transparent";
                                    uiparams.Horizontal_Opt = DeviceHelper.DeviceIsTablet() ? LayoutOptions.Fill : LayoutOptions.Fill;
                                    uiparams.Color_CounterWK = "Transparent";
                                    uiparams.IsVisibleEBonButton = false;
                                    uiparams.IsVisibleNachrichtenButton = false;
                                    uiparams.IsVisibleFoodButton = false;
                                    uiparams.IsVisibleCalendarButton = false;
                                }
                                // The checks are not exclusive: a version of 35 or less also
                                // passes the later ones, so later blocks overwrite values set
                                // above. For example, IsVisibleFoodButton is set false at 35 or
                                // less and then true at 49 or less.
                                if (Convert.ToUInt16(strArrVersion[2]) <= 36)
                                {
                                    uiparams.AvatarSource = "avatar.png";
                                }
                                if (Convert.ToUInt16(strArrVersion[2]) <= 38)
                                {
                                    uiparams.WidthRequestDefaultButton = uifp.deserializedData.WidthRequestAusweisButton;
                                }
                                else
                                {
                                    uiparams.WidthRequestDefaultButton = DeviceHelper.DeviceIsTablet() ? "20" : "50";
                                    uiparams.ProfilImageHash = "";
                                }
                                // Exactly one of the food and calendar buttons is switched on
                                // here, depending on whether the third part is 49 or less.
                                if (Convert.ToUInt16(strArrVersion[2]) <= 49)
                                {
                                    uiparams.IsVisibleFoodButton = true;
                                    uiparams.IsVisibleCalendarButton = false;
                                }
                                else
                                {
                                    uiparams.IsVisibleFoodButton = false;
                                    uiparams.IsVisibleCalendarButton = true;
                                }
                                // Above 78 the default width, image margin and calendar padding
                                // set earlier are replaced with fixed values. Android gets a
                                // smaller top padding than other platforms.
                                if (Convert.ToUInt16(strArrVersion[2]) > 78)
                                {
                                    uiparams.WidthRequestDefaultButton = DeviceHelper.DeviceIsTablet() ? "60" : "50";

                                    uiparams.ImgButtonMargin = DeviceHelper.DeviceIsTablet() ?
                                        new Thickness(5, 30, 5, 5) : new Thickness(5, 30, 5, 5);
                                    uiparams.CalViewPadding = DeviceHelper.BSIsAndroid() ? 
                                        new Thickness(0, 5, 0, 0) : new Thickness(0, 15, 0, 0);

                                }
                                // Every stored version that differs from the current one and gets
                                // this far ends with the menu-plan image name set and the consumer
                                // button hidden.
                                uiparams.ConsumerImageSource = "speiseplan.png";
                                uiparams.IsVisibleConsumerButton = false; 

                            }
                        }
                        // The loop stops at the first form-settings key, whether or not it parsed.
                        break;
                    }
                }
                return uiparams;
            }
            catch (Exception ex)
            {

                ErrorLogger.ShowErrorLog(true, ex.Message, "MakeItemParams", "MockDataStore");
            }
            return uiparams;
        }

        /// <summary>
        /// Parses one stored profile into a new card and appends it to items; sorting is left to
        /// the caller. _uitemParams supplies all layout, counter and fallback image values and is
        /// passed by ref, though this method only reads it.
        /// </summary>
        void MakeUserItem(string _strKeys, string _propdata, ref UserItem _uitemParams)
        {
            try
            {
                UserItem uitem = new UserItem();
                // Line breaks become spaces before parsing. Every later parse in this method reads
                // this flattened text.
                _propdata = _propdata.Replace('\n', ' ');
                _propdata = _propdata.Replace('\r', ' ');
                SerializeJsonData<Ess_order> sj = new SerializeJsonData<Ess_order>(_propdata);
                if (sj != null)
                {
                    // The Id is a new GUID on every build, so Ids differ between app starts; Key
                    // keeps the preference key the profile came from.
                    uitem.Id = Guid.NewGuid().ToString();
                    uitem.Key = _strKeys;
                    // If parsing yields no data, everything below is skipped and a card with only
                    // Id and Key is still appended.
                    if (sj.deserializedData != null)
                    {
                        // When customer name, location short name or location name is missing, the
                        // card shows user and pnr. Otherwise a location name longer than 25
                        // characters is replaced by its short form followed by a space and the
                        // class name.
                        if (sj.deserializedData.customername == null ||
                            sj.deserializedData.locationshort == null ||
                            sj.deserializedData.locationname == null)
                        {
                            uitem.UserZeile1 = sj.deserializedData.user;
                            uitem.UserZeile2 = sj.deserializedData.pnr;
                        }
                        else
                        {
                            uitem.UserZeile1 = sj.deserializedData.customername;
                            if (sj.deserializedData.locationname.Length > 25)
                            {
                                uitem.UserZeile2 = sj.deserializedData.locationshort + " " + sj.deserializedData.classname;
                            } else
                            {
                                uitem.UserZeile2 = sj.deserializedData.locationname + " " + sj.deserializedData.classname;
                            }
                        }
                        uitem.UserZeile3 = "";
                        uitem.TextColorZeile3 = "Black";
                        uitem.BG_Color_UserZeile3 = "Transparent";
                        uitem.Border_Color_UserZeile3 = "Transparent";
                        uitem.Pnr = sj.deserializedData.pnr;
                        uitem.Customername = sj.deserializedData.customername;
                        uitem.Locationshort = sj.deserializedData.locationshort;
                        uitem.Locationname = sj.deserializedData.locationname;
                        uitem.DKontostand = new _Amount();
                        uitem.IsVisibleAusweisButton = sj.deserializedData.qrcardEnabled;
                        uitem.IsVisibleEBonButton = sj.deserializedData.eBonEnabled;
                        uitem.XGetKartenNrCommandPar = new GetKartenNrCommandPar(sj.deserializedData);
                        uitem.UserFrameThickness = _uitemParams.UserFrameThickness;
                        uitem.FZGetKartenNrBT = _uitemParams.FZGetKartenNrBT;
                        uitem.FZDeleteBT = _uitemParams.FZDeleteBT;
                        uitem.Fontfamily = _uitemParams.Fontfamily;
                        uitem.WidthRequestDeleteButton = _uitemParams.WidthRequestDeleteButton;
                        uitem.WidthRequestAusweisButton = _uitemParams.WidthRequestAusweisButton;
                        uitem.WidthRequestDefaultButton = _uitemParams.WidthRequestDefaultButton;
                        uitem.ImgButtonMargin = _uitemParams.ImgButtonMargin;
                        uitem.FZUserLB = _uitemParams.FZUserLB;
                        uitem.FZUserLB2 = _uitemParams.FZUserLB2;
                        uitem.XDelUserCommandPar = new DelUserCommandPar { Guid = sj.deserializedData.Guid };
                        // Each command parameter here parses _propdata again, so every command
                        // holds its own Ess_order object. Defaulting lastupdate on one therefore
                        // does not touch the others or sj.
                        uitem.XLoadOrderCommanPar = new SerializeJsonData<Ess_order>(_propdata).deserializedData;
                        // A missing lastupdate becomes one hour before now, in UTC, as "yyyy-MM-dd
                        // HH:mm:ss". At 14:30 local time in UTC+2 that gives 11:30:00.
                        if (uitem.XLoadOrderCommanPar.lastupdate == null)
                            uitem.XLoadOrderCommanPar.lastupdate = DateTime.Now.AddHours(-1).ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss");
                        uitem.XBestellCommandPar = new BestellCommandData(new SerializeJsonData<Ess_order>(_propdata).deserializedData, _uitemParams.CounterWK);
                        // The calendar gets the converted booking data only when the card already
                        // has one at this point.
                        if (uitem.Calendar != null)
                        {
                            uitem.Calendar.ZBestellCommandPar = DiverseHelpers.ConvertTo(uitem.XBestellCommandPar);
                        }
                        uitem.XKontoWorkCommanPar = new SerializeJsonData<Ess_order>(_propdata).deserializedData;
                        if (uitem.XKontoWorkCommanPar.lastupdate == null)
                            uitem.XKontoWorkCommanPar.lastupdate = DateTime.Now.AddHours(-1).ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss");
                        uitem.XNewsPageCommanPar = new SerializeJsonData<Ess_order>(_propdata).deserializedData;
                        if (uitem.XNewsPageCommanPar.lastupdate == null)
                            uitem.XNewsPageCommanPar.lastupdate = DateTime.Now.AddHours(-1).ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss");
                        uitem.AppVersion = _uitemParams.AppVersion;
                        uitem.IsVisibleCntopenorder = _uitemParams.IsVisibleCntopenorder;
                        uitem.IsVisibleCntopenorder_today = _uitemParams.IsVisibleCntopenorder_today;
                        uitem.IsVisibleCntreceipts_today = _uitemParams.IsVisibleCntreceipts_today;
                        uitem.IsVisibleCntopennotification = _uitemParams.IsVisibleCntopennotification;
                        uitem.IsVisibleCnt_receipt_unread = _uitemParams.IsVisibleCnt_receipt_unread;
                        uitem.IsVisibleCnt_receipt_total = _uitemParams.IsVisibleCnt_receipt_total;
                        uitem.IsVisibleCnt_notification_unread = _uitemParams.IsVisibleCnt_notification_unread;
                        uitem.IsVisibleNachrichtenButton = _uitemParams.IsVisibleNachrichtenButton;
                        uitem.BG_Color_Cntopennotification = _uitemParams.BG_Color_Cntopennotification;
                        uitem.Border_Color_Cntopennotification = _uitemParams.Border_Color_Cntopennotification;
                        uitem.BG_Color_Warenkorb = _uitemParams.BG_Color_Warenkorb;
                        uitem.Border_Color_Warenkorb = _uitemParams.Border_Color_Warenkorb;
                        uitem.CounterWK = _uitemParams.CounterWK;
                        uitem.Color_CounterWK = _uitemParams.Color_CounterWK;
                        uitem.IsVisibleImageWK = _uitemParams.IsVisibleImageWK;
                        uitem.Cntopenorder = _uitemParams.Cntopenorder;
                        uitem.Cntopenorder_today = _uitemParams.Cntopenorder_today;
                        uitem.Cntreceipts_today = _uitemParams.Cntreceipts_today;
                        uitem.Cnt_receipt_total = _uitemParams.Cnt_receipt_total;
                        uitem.Cnt_receipt_unread = _uitemParams.Cnt_receipt_unread;
                        uitem.Cnt_notification_unread = _uitemParams.Cnt_notification_unread;
                        uitem.ProjectIsInMaintenance = _uitemParams.ProjectIsInMaintenance;

                        // The profile image is decoded only when it is non-empty, has no "File:"
                        // marker and passes CheckIfBase64String. Every other case, and a decode
                        // failure, falls back to the shared AvatarSource with an empty hash.
                        if (sj.deserializedData.profilimage != null)
                        {
                            if (!sj.deserializedData.profilimage.Contains("File:") && sj.deserializedData.profilimage.Length > 0)
                            {
                                if (sj.deserializedData.profilimage.CheckIfBase64String())
                                {
                                    try
                                    {
                                        byte[] Base64Stream;
                                        
                                        
                                            Base64Stream = Convert.FromBase64String(sj.deserializedData.profilimage);
                                            // The decoded bytes are captured, and each call of the
                                            // factory makes a new MemoryStream over them, so the
                                            // image can be loaded more than once.
                                            uitem.AvatarSource = ImageSource.FromStream(() => new MemoryStream(Base64Stream));
                                            uitem.ProfilImageHash = sj.deserializedData.profilimagehash;
                                        
                                    }
                                    catch (Exception)
                                    {
                                        uitem.AvatarSource = _uitemParams.AvatarSource;
                                        uitem.ProfilImageHash = "";
                                    }
                                }
                                else {
                                    uitem.AvatarSource = _uitemParams.AvatarSource;
                                    uitem.ProfilImageHash = "";
                                }
                            }
                            else
                            {
                                uitem.AvatarSource = _uitemParams.AvatarSource;
                                uitem.ProfilImageHash = "";
                            }
                        }
                        else
                        {
                            uitem.AvatarSource = _uitemParams.AvatarSource;
                            uitem.ProfilImageHash = "";
                        }


                        // The menu-plan button image goes through the same checks as the avatar
                        // and falls back to the shared ConsumerImageSource.
                        if (sj.deserializedData.menuplanbuttonimage != null)
                        {
                            if (!sj.deserializedData.menuplanbuttonimage.Contains("File:") && sj.deserializedData.menuplanbuttonimage.Length > 0)
                            {
                                if (sj.deserializedData.menuplanbuttonimage.CheckIfBase64String())
                                {
                                    try
                                    {
                                        byte[] Base64Stream;


                                        Base64Stream = Convert.FromBase64String(sj.deserializedData.menuplanbuttonimage);
                                        uitem.ConsumerImageSource = ImageSource.FromStream(() => new MemoryStream(Base64Stream));

                                    }
                                    catch (Exception)
                                    {
                                        uitem.ConsumerImageSource = _uitemParams.ConsumerImageSource;
                                    }
                                }
                                else
                                {
                                    uitem.ConsumerImageSource = _uitemParams.ConsumerImageSource;
                                }
                            }
                            else
                            {
                                uitem.ConsumerImageSource = _uitemParams.ConsumerImageSource;
                            }
                        }
                        else
                        {
                            uitem.ConsumerImageSource = _uitemParams.ConsumerImageSource;
                        }

                        // A visible menu-plan button hides both the calendar and food buttons and
                        // stores the link, thumbnail, orientation and description as its command
                        // parameter.
                        uitem.IsVisibleConsumerButton = sj.deserializedData.menuplanbuttonvisible;
                        if (uitem.IsVisibleConsumerButton)
                        {
                            uitem.IsVisibleCalendarButton = false;
                            uitem.IsVisibleFoodButton = false;
                            Order_Link _Link = new Order_Link();
                            _Link.href = sj.deserializedData.menuplanhref;
                            _Link.thumbnail = new Thumbnail
                            {
                                stream_base64 = sj.deserializedData.menuplanbuttonimage
                            };
                            _Link.orientation = sj.deserializedData.menuplanorientation;
                            _Link.description = sj.deserializedData.menuplandescription;
                            uitem.XMenuPlanCommandPar = _Link;
                        } else
                        {
                            // Without a menu plan the calendar button is shown in both branches
                            // below; they differ in how the day states reach the card.
                            uitem.XMenuPlanCommandPar = null;
                            if (sj.deserializedData.version.ProjectHasCalendarFunctionality())
                            {
                                uitem.IsVisibleCalendarButton = true;
                                uitem.IsVisibleFoodButton = false;
                                // With no stored day states, they are fetched through
                                // HoleCalendarData. An empty result is replaced by a one-day
                                // placeholder with no offer, so InitCalendar does not get an empty
                                // string from this path.
                                if (sj.deserializedData.daystates == null)
                                {
                                    HoleCalendarData hcd1 = new HoleCalendarData(sj.deserializedData);
                                    sj.deserializedData.daystates = hcd1.WorkCalenderData(sj.deserializedData.daystates);
                                    if (string.IsNullOrEmpty(sj.deserializedData.daystates))
                                    {
                                        sj.deserializedData.daystates = "{\"days\" : [{\"date\": \"31.12.2099\",\"isBooked\" : false,\"isInvalid\" : false,\"noOffer\" : true}]}";
                                    }
                                } else
                                {
                                    // Stored day states go through ParceBackProfileData before
                                    // use.
                                    sj.deserializedData.daystates = DiverseHelpers.ParceBackProfileData(sj.deserializedData.daystates);
                                }
                                uitem.DayStates = sj.deserializedData.daystates;
                                uitem.InitCalendar();
                            } else
                            {
                                uitem.IsVisibleCalendarButton = true;
                                uitem.IsVisibleFoodButton = false;
                                HoleCalendarData hcd = new HoleCalendarData(sj.deserializedData);
                                if (hcd != null)
                                {
                                    // This overload takes the day states and the card by ref and
                                    // works on them directly.
                                    hcd.WorkCalenderData(ref sj.deserializedData.daystates, ref uitem);
                                }
                            }
                        }
                        // Built after calendar visibility is settled, because it takes
                        // IsVisibleCalendarButton as an argument.
                        uitem.XSendAvatarCommandPar = new SendAvatarCommandPars(sj.deserializedData, uitem.Key, uitem.Id, uitem.IsVisibleCalendarButton);
                        // LastUpdate falls back to one hour ago in UTC, the same way as the
                        // command parameters.
                        if (sj.deserializedData.lastupdate == null)
                            uitem.LastUpdate = DateTime.Now.AddHours(-1).ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss");
                        else
                            uitem.LastUpdate = sj.deserializedData.lastupdate;
                        uitem.Horizontal_Opt = DeviceHelper.DeviceIsTablet() ? LayoutOptions.Fill : LayoutOptions.Fill;
                    }
                    // Appended whether or not parsing produced data.
                    items.Add(uitem);
                }
            }
            catch (Exception ex)
            {

                ErrorLogger.ShowErrorLog(true, ex.Message, "MakeUserItem", "MockDataStore");
            }
        }


        /// <summary>
        /// Refreshes the text, avatar and command data of an existing card from a profile string
        /// and appends it. The caller must remove the old entry first, or the card appears twice.
        /// Unlike MakeUserItem, the customer name gets a trailing "\r\n", and AvatarSource takes
        /// the profilimage string as it is unless it is base64 image data, which is decoded.
        /// </summary>
        void UpdateUserItem(string _propdata, ref UserItem uitem)
        {
            try
            {
                // If parsing yields no data, the first access below throws and the catch logs it;
                // the card is then not appended.
                SerializeJsonData<Ess_order> sj = new SerializeJsonData<Ess_order>(_propdata);
                if (sj != null)
                {

                    if (sj.deserializedData.customername == null ||
                        sj.deserializedData.locationshort == null ||
                        sj.deserializedData.locationname == null)
                    {
                        uitem.UserZeile1 = sj.deserializedData.user;
                        uitem.UserZeile2 = sj.deserializedData.pnr;
                    }
                    else
                    {
                        uitem.UserZeile1 = sj.deserializedData.customername + "\r\n";
                        if (sj.deserializedData.locationname.Length > 25)
                        {
                            uitem.UserZeile2 = sj.deserializedData.locationshort + " " + sj.deserializedData.classname;
                        }
                        else
                        {
                            uitem.UserZeile2 = sj.deserializedData.locationname + " " + sj.deserializedData.classname;
                        }
                    }
                    // Id, Key, layout values and calendar state stay as they were. Only the
                    // profile text, the two button flags, the avatar, the two command parameters
                    // and LastUpdate are replaced.
                    uitem.Pnr = sj.deserializedData.pnr;
                    uitem.Customername = sj.deserializedData.customername;
                    uitem.Locationshort = sj.deserializedData.locationshort;
                    uitem.Locationname = sj.deserializedData.locationname;
                    uitem.IsVisibleAusweisButton = sj.deserializedData.qrcardEnabled;
                    uitem.IsVisibleEBonButton = sj.deserializedData.eBonEnabled;
                    if (sj.deserializedData.profilimage.CheckIfBase64String())
                    {
                        byte[] Base64Stream = Convert.FromBase64String(sj.deserializedData.profilimage);
                        uitem.AvatarSource = ImageSource.FromStream(() => new MemoryStream(Base64Stream));
                    }
                    else
                    {
                        uitem.AvatarSource = sj.deserializedData.profilimage;
                    }
                    uitem.ProfilImageHash = sj.deserializedData.profilimagehash;
                    uitem.XGetKartenNrCommandPar = new GetKartenNrCommandPar(sj.deserializedData);
                    uitem.XSendAvatarCommandPar = new SendAvatarCommandPars(sj.deserializedData, uitem.Key, uitem.Id, uitem.IsVisibleCalendarButton);
                    // Copied as stored, with no fallback for a missing value.
                    uitem.LastUpdate = sj.deserializedData.lastupdate;
                    items.Add(uitem);
                }
            }
            catch (Exception ex)
            {

                ErrorLogger.ShowErrorLog(true, ex.Message, "UpdateUserItem", "MockDataStore");
            }        
        }

        
        /// <summary>
        /// string.Compare uses the current culture and orders a null name before any other.
        /// List.Sort is not stable, so cards with equal names may change order on each sort.
        /// </summary>
        private static int CompareByCustomername(UserItem x, UserItem y)
        {
            return string.Compare(x.Customername, y.Customername);
        }

        /// <summary>
        /// Rereads the form settings through MakeItemParams for each new card, then builds and
        /// appends it. The result is true even when building failed, since both helpers catch their
        /// own errors.
        /// </summary>
        public async Task<bool> AddNewItemAsync(string _strKeys, string _propdata)
        {
            UserItem uitpar = MakeItemParams();
            MakeUserItem(_strKeys, _propdata, ref uitpar);
            items.Sort(CompareByCustomername);
            return await Task.FromResult(true);
        }


        /// <summary>
        /// Appends without checking for an existing card with the same Id. A null item makes the
        /// sort throw, and nothing here catches it.
        /// </summary>
        public async Task<bool> AddItemAsync(UserItem item)
        {
            items.Add(item);
            items.Sort(CompareByCustomername);
            return await Task.FromResult(true);
        }

        /// <summary>
        /// Replaces the card with the same Id by the given object. If none matches, FirstOrDefault
        /// gives null, List.Remove(null) returns false, and the item is appended as a new card.
        /// </summary>
        public async Task<bool> UpdateItemAsync(UserItem item)
        {
            try
            {
                var oldItem = items.Where((UserItem arg) => arg.Id == item.Id).FirstOrDefault();
                items.Remove(oldItem);
                items.Add(item);
                items.Sort(CompareByCustomername);
            }
            catch (Exception)
            {
            }

            return await Task.FromResult(true);
        }

        /// <summary>
        /// Synchronized locks this instance for the whole call, so the three methods marked this
        /// way run one at a time; the unmarked methods take no lock.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool UpdateItemSync(UserItem item)
        {
            try
            {
                var oldItem = items.Where((UserItem arg) => arg.Id == item.Id).FirstOrDefault();
                items.Remove(oldItem);
                items.Add(item);
                items.Sort(CompareByCustomername);
            }
            catch (Exception)
            {
            }

            return true;
        }

        /// <summary>
        /// Removes the card with the item's Id. UpdateUserItem then refreshes the given object from
        /// _propdata and appends it, and the list is re-sorted.
        /// </summary>
        public async Task<bool> UpdateItemAsync(UserItem item, string _propdata)
        {
            try
            {
                var oldItem = items.Where((UserItem arg) => arg.Id == item.Id).FirstOrDefault();
                items.Remove(oldItem);
                UpdateUserItem(_propdata, ref item);
                items.Sort(CompareByCustomername);
            }
            catch (Exception)
            {
            }

            return await Task.FromResult(true);
        }

        /// <summary>
        /// An unknown id removes nothing, and the method still returns true.
        /// </summary>
        public async Task<bool> DeleteItemAsync(string id)
        {
            try
            {
                var oldItem = items.Where((UserItem arg) => arg.Id == id).FirstOrDefault();
                items.Remove(oldItem);
            }
            catch (Exception)
            {
            }
            
            return await Task.FromResult(true);
        }

        /// <summary>
        /// Returns null when no card has that id.
        /// </summary>
        public async Task<UserItem> GetItemAsync(string id)
        {
            return await Task.FromResult(items.FirstOrDefault(s => s.Id == id));
        }

        /// <summary>
        /// forceRefresh is not used here; the live list is returned, not a copy.
        /// </summary>
        public async Task<IEnumerable<UserItem>> GetItemsAsync(bool forceRefresh = false)
        {                        
            return await Task.FromResult(items);
        }

        /// <summary>
        /// forceRefresh fetches the day states (/App/CustomerOrderCounter) of every card with a calendar strip again, as
        /// MakeUserItem does; an error answer leaves a card's states as they are. The live list is
        /// returned, not a copy.
        /// </summary>
        public List<UserItem> GetItemsSync(bool forceRefresh = false)
        {
            if (forceRefresh)
            {
                // Cards with a menu-plan link or without booking data are skipped.
                foreach (UserItem item in items.Where(i => i.XMenuPlanCommandPar == null && i.XBestellCommandPar?.data_ess_order != null))
                {
                    // A foreach variable cannot be passed by ref, so the card is copied to a local
                    // first; both refer to the same object.
                    UserItem uitem = item;
                    new HoleCalendarData(uitem.XBestellCommandPar.data_ess_order).WorkCalenderData(ref uitem.XBestellCommandPar.data_ess_order.daystates, ref uitem);
                }
            }
            return items;
        }

        /// <summary>
        /// Finds the card by id, sets its avatar and hash, stamps LastUpdate one hour back in UTC,
        /// and re-sorts through UpdateItemSync. A null, non-base64 or undecodable image falls back
        /// to "avatar.png". An unknown id throws on the first assignment, and the outer catch drops
        /// it.
        /// </summary>
        public async Task<bool> UpdateAvatarAsync(string image, string id, string piHash)
        {
            try
            {
                var oldItem = items.Where((UserItem arg) => arg.Id == id).FirstOrDefault();
                if (image != null)
                {
                    if (image.CheckIfBase64String())
                    {
                        try
                        {
                            byte[] Base64Stream;


                            Base64Stream = Convert.FromBase64String(image);
                            oldItem.AvatarSource = ImageSource.FromStream(() => new MemoryStream(Base64Stream));

                        }
                        catch (Exception)
                        {
                            oldItem.AvatarSource = "avatar.png";
                        }
                    }
                    else
                    {
                        oldItem.AvatarSource = "avatar.png";
                    }
                }
                else
                {
                    oldItem.AvatarSource = "avatar.png";
                }
                oldItem.ProfilImageHash = piHash;
                oldItem.LastUpdate = DateTime.Now.AddHours(-1).ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss");
                // The same object is removed and re-added, so this only moves it to its sorted
                // place, under the instance lock.
                UpdateItemSync(oldItem);
            }
            catch (Exception)
            {
            }
            return await Task.FromResult(true);
        }

        /// <summary>
        /// Sets avatar and hash in place, without re-sorting or touching LastUpdate; an unknown id
        /// is dropped by the catch.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool UpdateAvatarSync(ImageSource image, string id, string piHash)
        {
            try
            {
                var oldItem = items.Where((UserItem arg) => arg.Id == id).FirstOrDefault();
                oldItem.AvatarSource = image;
                oldItem.ProfilImageHash = piHash;
            }
            catch (Exception)
            {
            }

            return true;
        }

        /// <summary>
        /// Matches on the preference Key, not Id, and changes only the first match. Removing and
        /// re-adding the same object only moves it to its sorted place. A missing key gives null,
        /// Remove ignores it, the assignment then throws, and the call changes nothing.
        /// </summary>
        public async Task<bool> UpdateLastupdateAsync(string lastupdate, string key)
        {
            try{
                var oldUItem = items.Where((UserItem arg) => arg.Key == key).FirstOrDefault();
                items.Remove(oldUItem);
                oldUItem.LastUpdate = lastupdate;
                items.Add(oldUItem);
                items.Sort(CompareByCustomername);
            }
            catch (Exception)
            {
            }

            return await Task.FromResult(true);
        }

        /// <summary>
        /// Same steps as UpdateLastupdateAsync, but under the instance lock.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool UpdateLastupdateSync(string lastupdate, string key)
        {
            try
            {
                var oldUItem = items.Where((UserItem arg) => arg.Key == key).FirstOrDefault();
                items.Remove(oldUItem);
                oldUItem.LastUpdate = lastupdate;
                items.Add(oldUItem);
                items.Sort(CompareByCustomername);
            }
            catch (Exception)
            {
            }

            return true;
        }
    }
}
