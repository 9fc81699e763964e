/*
 * Shows error and info alerts through the current main page and appends error lines to a daily log
 * file through FileHelper. File access is skipped on WinUI. SendAllLogfilesToServer later finds
 * every log file, turns each into an ess_logsenden payload, uploads it through SendFiles, and
 * deletes it once the server accepts it. Each method catches its own exceptions, so logging never
 * throws back into the caller.
 */
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using VorbestellAPP.Helpers;

namespace VorbestellAPP
{
  public static class ErrorLogger
  {

    /// <summary>
    /// Shows an alert only for a non-empty message. The DisplayAlert task is not awaited, so the
    /// method returns at once. A null message throws inside the try, and the method still returns
    /// true.
    /// </summary>
    public static bool ShowError(string strlog, string strMessage)
    {
      try
      {
        if (strMessage.Length > 0)
        {
          Application.Current?.MainPage?.DisplayAlert(Resources.VorbestellAPPRes.error_error, strMessage, "OK");
        }
      }
      catch (Exception ex)
      {
      }
      return true;
    }
    /// <summary>
    /// Writes the log line first, in its own try, so a failed file write still lets the alert
    /// appear. The method returns true in every case.
    /// </summary>
    public static bool ShowErrorLog(bool withDisplayAlert, string strMessage, string func, string pos)
    {
      try
      {
        FileHelper fileHelper = new FileHelper();
        try
        {
          // On WinUI nothing is written, and only the alert can happen.
          if (!DeviceHelper.BSIsUWP())
          {
            string FileName = fileHelper.CreateDaylyLogfilename();
            string content = fileHelper.CreateLogString(func, pos, strMessage);
            if (content.Length > 0)
            {
              fileHelper.AppendText(FileName, content);
            }
          }
        }
        catch (Exception ex)
        {
        }


        if (strMessage.Length > 0 && withDisplayAlert)
        {
          // Marshals the alert to the UI thread, so this overload can be called from background
          // threads.
          MainThread.BeginInvokeOnMainThread(() =>
          {
            Application.Current?.MainPage?.DisplayAlert(Resources.VorbestellAPPRes.error_error, strMessage, "OK");
          });
        }
      }
      catch (Exception ex)
      {
      }
      return true;
    }

    /// <summary>
    /// Same flow as the four-argument overload, but the project number and customer name are also
    /// passed into the log line.
    /// </summary>
    public static  bool ShowErrorLog(bool withDisplayAlert, string strMessage, string func, string pos,string ProjectNr, string Customername)
    {
      try
      {
        FileHelper fileHelper = new FileHelper();
        try
        {
          if (!DeviceHelper.BSIsUWP())
          {
            string FileName = fileHelper.CreateDaylyLogfilename();
            string content = fileHelper.CreateLogString(func, pos, strMessage,ProjectNr,Customername);
            if (content.Length > 0)
            {
              fileHelper.AppendText(FileName, content);
            }
          }
        }
        catch (Exception ex)
        {
        }


        if (strMessage.Length > 0 && withDisplayAlert)
        {
          MainThread.BeginInvokeOnMainThread(() =>
          {
            Application.Current?.MainPage?.DisplayAlert(Resources.VorbestellAPPRes.error_error, strMessage, "OK");
          });
        }
      }
      catch (Exception ex)
      {
      }
      return true;
    }

    /// <summary>
    /// Declared async void, so callers cannot await it or see its exceptions. Inside, the alert is
    /// awaited after the file write.
    /// </summary>
    public static async void ShowErrorLogAsync(bool withDisplayAlert, string strMessage, string func, string pos)
    {
      try
      {
        FileHelper fileHelper = new FileHelper();
        try
        {
          if (!DeviceHelper.BSIsUWP())
          {
            string FileName = fileHelper.CreateDaylyLogfilename();
            string content = fileHelper.CreateLogString(func, pos, strMessage);
            if (content.Length > 0)
            {
              fileHelper.AppendText(FileName, content);
            }
          }
        }
        catch (Exception ex)
        {
        }
        if (strMessage.Length > 0 && withDisplayAlert)
        {
          await Application.Current?.MainPage?.DisplayAlert(Resources.VorbestellAPPRes.error_error, strMessage, "OK");
        }
      }
      catch (Exception ex)
      {
      }
    }
    public static async void ShowErrorLogAsync(bool withDisplayAlert, string strMessage, string func, string pos,string ProjectNr, string Customername)
    {
      try
      {
        FileHelper fileHelper = new FileHelper();
        try
        {
          if (!DeviceHelper.BSIsUWP())
          {
            string FileName = fileHelper.CreateDaylyLogfilename();
            string content = fileHelper.CreateLogString(func, pos, strMessage,ProjectNr,Customername);
            if (content.Length > 0)
            {
              fileHelper.AppendText(FileName, content);
            }
          }
        }
        catch (Exception ex)
        {
        }
        if (strMessage.Length > 0 && withDisplayAlert)
        {
          await Application.Current?.MainPage?.DisplayAlert(Resources.VorbestellAPPRes.error_error, strMessage, "OK");
        }
      }
      catch (Exception ex)
      {
      }
    }

    /// <summary>
    /// Reads only today's log file, as named by CreateDaylyLogfilename. It returns "" on WinUI or
    /// on any failure.
    /// </summary>
    public static string ReadLogFile()
    {
      string result = "";
      try
      {
        FileHelper fileHelper = new FileHelper();

        if (!DeviceHelper.BSIsUWP())
        {
          string FileName = fileHelper.CreateDaylyLogfilename();
          result = fileHelper.ReadText(FileName);
        }
      }
      catch (Exception ex)
      {
      }
      return result;
    }
    /// <summary>
    /// Builds the upload payload, with one list entry per line of the file. On WinUI or on a read
    /// failure, the returned object keeps its null fields.
    /// </summary>
    public static ess_logsenden GetLogFileData(string filename)
    {
      ess_logsenden result = new ess_logsenden();
      try
      {
        FileHelper fileHelper = new FileHelper();
        if (!DeviceHelper.BSIsUWP())
        {
          string padfilename = fileHelper.GetFileName(filename);
          result.app_name = "lunchtime";
          result.file_name = padfilename;
          result.file_type = "LOGFILE";
          string content = fileHelper.ReadText(filename);
          // The file is split on Environment.NewLine, so the lines must have been written with the
          // same platform separator.
          string[] lines = content.Split(Environment.NewLine);
          result.lines = lines.ToList();
        }
      }
      catch (Exception ex)
      {
      }
      return result;
    }

    public static void DeleteLogfile(string filename)
    {
      try
      {
        FileHelper fileHelper = new FileHelper();
        if (!DeviceHelper.BSIsUWP())
        {
          fileHelper.Delete(filename);
        }
      }
      catch (Exception ex)
      {
      }
    }
    /// <summary>
    /// The file is deleted and true is returned when the answer is null or CheckIfEss_ResponseError
    /// reports no error. Otherwise the file is kept and false is returned.
    /// </summary>
    public static bool SendLogfileToServer(string filename)
    {
      try
      {
        Helpers.SendFiles answerpadfile = new(GetLogFileData(filename));
        if (answerpadfile.AnswerSendLogdata == null)
        {
          DeleteLogfile(filename);
          return true;
        }
        if (answerpadfile.CheckIfEss_ResponseError() == false)
        {
          DeleteLogfile(filename);
          return true;
        }
      }
      catch (Exception ex)
      {
      }
      return false;
    }
    /// <summary>
    /// Once one send fails, sendret becomes false and the &amp;&amp; short-circuits.
    /// SendLogfileToServer is then not called for the remaining files, though the loop continues.
    /// </summary>
    public static bool SendAllLogfilesToServer()
    {
      bool sendret = true;
      try
      {
        FileHelper fileHelper = new FileHelper();
        string[] files = fileHelper.GetFiles().ToArray();
        foreach (var file in files)
        {
          if (fileHelper.IsLogFile(file) == false)
          {
            continue;
          }
          sendret = sendret && SendLogfileToServer(file);
          if (fileHelper.IsLogFileFromToday(file) == true)
          {
            // This runs for every log file from today, whether or not it was sent.
            App.LogFileVersion++;
          }

        }
      }
      catch (Exception ex)
      {
        return false;
      }
      return sendret;
    }
    /// <summary>
    /// Returns true at the first file that IsLogFile accepts, and false if none does or listing
    /// fails.
    /// </summary>
    public static  bool CheckForLogfiles()
    {

      try
      {
        FileHelper fileHelper = new FileHelper();

        string[] files = fileHelper.GetFiles().ToArray();
        foreach (var file in files)
        {
          if (fileHelper.IsLogFile(file) == false)
          {
            continue;
          }
          return true;
        }
      }
      catch (Exception ex)
      {

      }
      return false;
    }
    public static void ShowInfo(string strMessage)
    {
      try
      {
        if (strMessage.Length > 0)
        {
          Application.Current?.MainPage?.DisplayAlert("Info", strMessage, "OK");
        }
      }
      catch (Exception ex)
      {
      }
    }
    public static void LogCalenderData(Ess_ResponserCalendarData x)
    {

      if (x != null)
      {
        foreach (var item in x.items)
        {
        }
      }
    }
  }

}
