using System.Text.RegularExpressions;
using VorbestellAPP.Resources;

namespace VorbestellAPP.Views;

public partial class LoginPage : ContentPage
{
	public async Task Handle_OnScanResultProjektNr(string res)
	{
		try
		{
			ScanWindowOnOut(schalter: false);
			if (string.IsNullOrWhiteSpace(res))
			{
				return;
			}
			if (!res.ToUpperInvariant().StartsWith("PROJEKTNUMMER:") && !res.ToUpperInvariant().StartsWith("HTTPS://") && !res.ToUpperInvariant().StartsWith("HTTP://") && !res.StartsWith("{"))
			{
				ErrorLogger.ShowErrorLogAsync(isAppError: true, VorbestellAPPRes.login_nologinqrcode, "Handle_OnScanResultProjektNr", "LoginPage-5");
				return;
			}
			string projectNr2 = "";
			if (res.StartsWith('{'))
			{
				try
				{
					int anz = 0;
					int i = 0;
					Helpers.SerializeJsonData<Ess_MultiQRCode> multiQRCode = new Helpers.SerializeJsonData<Ess_MultiQRCode>();
					multiQRCode = new Helpers.SerializeJsonData<Ess_MultiQRCode>(res);
					if (multiQRCode.deserializedData.items != null)
					{
						if (multiQRCode.deserializedData.type.Equals("loginTicket"))
						{
							anz = multiQRCode.deserializedData.items.GetLength(0);
							if (anz > 0)
							{
								i = 1;
								viewmodel.AnzTickets = multiQRCode.deserializedData.items.Count();
								string[] items = multiQRCode.deserializedData.items;
								foreach (string s in items)
								{
									GetTicketData(s, i == anz);
									i++;
								}
								MainThread.BeginInvokeOnMainThread(async delegate
								{
									await Helpers.InAppNavigation.GotoMensaOrderPage();
								});
								return;
							}
						}
						else
						{
							ErrorLogger.ShowErrorLogAsync(isAppError: true, VorbestellAPPRes.login_nologinqrcode, "Handle_OnScanResultProjektNr", "LoginPage-1");
						}
					}
					return;
				}
				catch (Exception exj)
				{
					ErrorLogger.ShowErrorLogAsync(isAppError: true, exj.Message, "Handle_OnScanResultProjektNr", "LoginPage-2");
				}
			}
			string[] array = res.Split(new char[1] { '?' });
			if (array.Length > 1)
			{
				string[] array2 = array[1].Split('&');
				if (array2.Length != 0)
				{
					foreach (string p in array2)
					{
						string[] pararr = p.Split('=');
						if (pararr.Length != 2)
						{
							continue;
						}
						if (pararr[0].Equals("PRJ"))
						{
							projectNr2 = pararr[1];
						}
						if (pararr[0].Equals("NAME"))
						{
							MainThread.BeginInvokeOnMainThread(delegate
							{
								BenutzernameEntry.Text = pararr[1];
							});
						}
						if (pararr[0].Equals("PWD"))
						{
							MainThread.BeginInvokeOnMainThread(delegate
							{
								PasswortEntry.Text = pararr[1];
								PasswortEntry.TextColor = App.Black;
							});
						}
					}
					if (projectNr2.Length > 0)
					{
						MainThread.BeginInvokeOnMainThread(delegate
						{
							ProjektNrEntry.Text = projectNr2;
							ProjektNrEntry.TextColor = EntryfieldTextColor;
						});
					}
					else
					{
						string projnr = array[0];
						int vgllen = "HTTPS://QR.EXAMPLE/VB/".Length;
						string userguid = projnr.Substring(vgllen, projnr.Length - vgllen);
						await App._todoService.HoleProjectIDOfShorturl(userguid);
						projectNr2 = App._todoService.GetRetString();
						if (projectNr2.Length > 0)
						{
							MainThread.BeginInvokeOnMainThread(delegate
							{
								ProjektNrEntry.Text = projectNr2;
								ProjektNrEntry.TextColor = EntryfieldTextColor;
							});
						}
					}
				}
				await viewmodel.WorkLogin(direcrLogin: false);
				MainThread.BeginInvokeOnMainThread(async delegate
				{
					BenutzernameEntry.Text = "";
					ProjektNrEntry.Text = "";
					ProjektNrEntry.TextColor = EntryfieldTextColor;
					PasswortEntry.Text = "";
					PasswortEntry.TextColor = EntryfieldTextColor;
					await Helpers.InAppNavigation.GotoMensaOrderPage();
				});
				return;
			}
			array = res.Split(new char[1] { ';' });
			if (array.Length >= 3)
			{
				if (array[1].ToUpperInvariant().StartsWith("PROJEKTNUMMER:") && array[2].ToUpperInvariant().StartsWith("TICKET="))
				{
					SetProjektnummerUndTicket(array[1], array[2], askProjektnummer: true);
				}
				else if (array[2].ToUpperInvariant().StartsWith("PROJEKTNUMMER:") && array[1].ToUpperInvariant().StartsWith("TICKET="))
				{
					SetProjektnummerUndTicket(array[2], array[1], askProjektnummer: true);
				}
				return;
			}
			if (array.Length >= 2)
			{
				if (array[0].ToUpperInvariant().StartsWith("PROJEKTNUMMER:") && array[1].ToUpperInvariant().StartsWith("TICKET="))
				{
					SetProjektnummerUndTicket(array[0], array[1], askProjektnummer: true);
				}
				else if (array[1].ToUpperInvariant().StartsWith("PROJEKTNUMMER:") && array[0].ToUpperInvariant().StartsWith("TICKET="))
				{
					SetProjektnummerUndTicket(array[1], array[0], askProjektnummer: true);
				}
				else
				{
					ErrorLogger.ShowErrorLogAsync(isAppError: true, VorbestellAPPRes.login_nologinqrcode, "Handle_OnScanResultProjektNr", "LoginPage-3");
				}
				return;
			}
			if (res.ToUpperInvariant().StartsWith("HTTPS://") || res.ToUpperInvariant().StartsWith("HTTP://"))
			{
				Data.SetUrl(res);
				ErrorLogger.ShowErrorLogAsync(isAppError: true, VorbestellAPPRes.login_nologinqrcode, "Handle_OnScanResultProjektNr", "LoginPage-4");
				return;
			}
			string s3 = res;
			string projnr2 = s3.Substring(14, s3.Length - 14).Trim();
			SetProjektnummer(projnr2);
			MainThread.BeginInvokeOnMainThread(delegate
			{
				BenutzernameEntry.Text = "";
				PasswortEntry.Text = "";
			});
		}
		catch (Exception ex)
		{
			ErrorLogger.ShowErrorLogAsync(isAppError: true, ex.Message, "Handle_OnScanResultProjektNr", "LoginPage-6");
		}
	}

	public void ScanWindowOnOut(bool schalter)
	{
		try
		{
			if (schalter)
			{
				viewmodel.GoBackCommand = closescanview;
			}
			else
			{
				viewmodel.GoBackCommand = goBackCommand;
			}
			viewmodel.Schalter_On = !schalter;
			viewmodel.Schalter_Off = schalter;
			if (App.CameraPerm != PermissionStatus.Granted)
			{
				return;
			}
			if (ProjektNrScanView != null)
			{
				if (schalter)
				{
					((VisualElement)ProjektNrScanView).IsVisible = schalter;
				}
			}
			else
			{
				ErrorLogger.ShowErrorLog(isAppError: true, "ProjektNrScanView is null" + Environment.NewLine + "Anz=" + ((Layout)SLCamera).Children.Count(), "ScanWindowOnOut", "LoginPage");
			}
		}
		catch (Exception ex)
		{
			ErrorLogger.ShowErrorLog(isAppError: true, ex.Message, "ScanWindowOnOut", "LoginPage");
		}
	}

	private void ShowScanView()
	{
		try
		{
			DependencyService.Get<IImeiService>().AskForCameraRightsIfNeeded();
			if (DependencyService.Get<IImeiService>().HasCameraRights())
			{
				BarcodesLesen = true;
				MakeProjectNrScanView(PNSView_WidthRequest, PNSView_HeightRequest);
				ScanWindowOnOut(schalter: true);
			}
			else
			{
				AppInfo.ShowSettingsUI();
			}
		}
		catch (Exception ex)
		{
			ErrorLogger.ShowErrorLog(isAppError: true, ex.Message, "ShowScanView", "LoginPage");
		}
	}

	public void GotoLoginPage()
	{
		try
		{
			ScanWindowOnOut(schalter: false);
		}
		catch (Exception ex)
		{
			ErrorLogger.ShowErrorLog(isAppError: true, ex.Message, "GotoLoginPage", "LoginPage");
		}
	}

	private void ScanProjektNr_Clicked(object sender, EventArgs e)
	{
		try
		{
			ShowScanView();
		}
		catch (Exception ex)
		{
			ErrorLogger.ShowErrorLog(isAppError: true, ex.Message, "ScanProjektNr_Clicked", "LoginPage");
		}
	}

	private void ShowPW_Clicked(object sender, EventArgs e)
	{
		try
		{
			if (Bearbeite_ShowPWClickCounter == 0)
			{
				Bearbeite_ShowPWClickCounter++;
				viewmodel.Ispassword = false;
				viewmodel.ShowpwImg = "noshowpw.png";
			}
			else
			{
				Bearbeite_ShowPWClickCounter = 0;
				viewmodel.Ispassword = true;
				viewmodel.ShowpwImg = "showpw.png";
			}
		}
		catch (Exception ex)
		{
			ErrorLogger.ShowErrorLog(isAppError: true, ex.Message, "ShowPW_Clicked", "LoginPage");
		}
	}

	public async void GotoMasterPage()
	{
		try
		{
			ScanWindowOnOut(schalter: false);
			await Helpers.InAppNavigation.GotoMainPage();
		}
		catch (Exception ex)
		{
			ErrorLogger.ShowErrorLog(isAppError: true, ex.Message, "GotoMasterPage", "LoginPage");
		}
	}

	public void GotoMensaOrderPage()
	{
		try
		{
			if (!AppShell.MensaOrderPage_IsOpen)
			{
				AppShell.MensaOrderPage_IsOpen = true;
				Shell.Current?.GoToAsync("MensaOrderPage");
			}
		}
		catch (Exception ex)
		{
			ErrorLogger.ShowErrorLog(isAppError: true, ex.Message, "GotoMensaOrderPage", "LoginPage");
		}
	}

	private void OnUserNameTextChanged(object sender, TextChangedEventArgs e)
	{
		try
		{
			Entry entry = (Entry)sender;
			if (entry.Text.Length <= 0 || entry.CursorPosition >= entry.Text.Length)
			{
				return;
			}
			int curpos = entry.CursorPosition;
			string oldText = entry.Text;
			if (Regex.IsMatch(entry.Text, "[\\\\/:*?\"<>''|;!§$%&]$"))
			{
				if (entry.CursorPosition == 0)
				{
					entry.Text = oldText.Substring(entry.CursorPosition + 1, oldText.Length - entry.CursorPosition - 1);
				}
				else if (entry.CursorPosition == oldText.Length - 1)
				{
					entry.Text = oldText.Remove(entry.CursorPosition);
				}
				else
				{
					entry.Text = oldText.Remove(entry.CursorPosition) + oldText.Substring(entry.CursorPosition + 1, oldText.Length - entry.CursorPosition - 1);
				}
			}
			entry.CursorPosition = curpos;
		}
		catch (Exception ex)
		{
			ErrorLogger.ShowErrorLog(isAppError: true, ex.Message, "OnUserNameTextChanged", "LoginPage");
		}
	}

	private void AngemeldetNewSwitch_Clicked(object sender, EventArgs e)
	{
		try
		{
			viewmodel.Angemeldet_bleiben = !viewmodel.Angemeldet_bleiben;
		}
		catch (Exception ex)
		{
			ErrorLogger.ShowErrorLog(isAppError: true, ex.Message, "AngemeldetNewSwitch_Clicked", "LoginPage");
		}
	}

	private void PWVergessen_Button_Clicked(object sender, EventArgs e)
	{
	}
}
