using VorbestellAPP.Resources;

namespace VorbestellAPP.Helpers;

/// <summary>
/// Die Klasse nimmt die Dateien der Logs entgegen und versendet sie zum Server
/// </summary>
public class SendFiles
{
    public SendFiles()
    {
    }

    public SendFiles(ess_logsenden data)
    {
        XSendfiles(data);
        AnswerSendLogdata = App._todoService.GetRetAnswerSendLogdata();
    }

    /// <summary>
    /// Get a Answer from the data of meta
    /// </summary>
    public Ess_base AnswerSendLogdata { get; set; }

    /// <summary>
    /// Die Daten versenden und auf die Antwort warten; der Versand läuft auf einem Pool-Thread,
    /// weil seine Fortsetzungen sonst auf den hier wartenden UI-Thread angewiesen wären
    /// </summary>
    /// <param name="data"></param>
    private void XSendfiles(ess_logsenden data)
    {
        Task.Run(() => App._todoService.SendFiles(data)).Wait();
    }

    /// <summary>
    ///     ess_responseerror
    /// </summary>
    /// <returns></returns>
    public bool CheckIfEss_ResponseError()
    {
        // AnswerSendLogdata must be set before this call. 400/-1016 means the log file was already
        // sent. Any other error returns true without a message.
        if (AnswerSendLogdata.GetType().ToString().CompareTo("VorbestellAPP.Ess_ResponseError") == 0)
        {
            if (((Ess_ResponseError)AnswerSendLogdata).status.CompareTo("400") == 0 &&
                ((Ess_ResponseError)AnswerSendLogdata).code.CompareTo("-1016") == 0)
                ErrorLogger.ShowInfo(VorbestellAPPRes.error_duplicatelogfile);

            else if (((Ess_ResponseError)AnswerSendLogdata).status.CompareTo("403") == 0)
                ErrorLogger.ShowError(AnswerSendLogdata.ToString(), VorbestellAPPRes.error_deviceIsLocked);

            return true;
        }

        return false;
    }
}
