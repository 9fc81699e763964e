/*
 * Serialization contracts for data exchanged with the server. DataMember names fix the wire keys.
 * With EmitDefaultValue false, a member is left out only when it holds null or its type's default.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.Serialization;

using Microsoft.Maui.Controls;
using static System.Net.Mime.MediaTypeNames;

using VorbestellAPP;

namespace VorbestellAPP
{
  [DataContract]
  public class action_data
  {
    /// <summary>
    /// The initializer "" is not the default for string, so an unchanged url is still emitted. Only
    /// a null value is omitted.
    /// </summary>
    [DataMember(Name = "url", EmitDefaultValue = false)]
    public string url = "";

    [DataMember(Name = "customer_guid", EmitDefaultValue = false)]
    public string customer_guid = "";

    public action_data()
    {
    }
  }

  public class DelUserCommandPar
  {
    public string Guid;
  }

  /// <summary>
  /// No member sets EmitDefaultValue, so every credential and device field is always written,
  /// including null strings and a false staysigned.
  /// </summary>
  [DataContract]
  class Ess_login
  {
    [DataMember(Name = "user")]
    public string user { get; set; }

    [DataMember(Name = "pwd")]
    public string pwd { get; set; }

    [DataMember(Name = "pnr")]
    public string pnr { get; set; }

    [DataMember(Name = "typ")]
    public string typ { get; set; }

    [DataMember(Name = "security")]
    public string security { get; set; }

    [DataMember(Name = "staysigned")]
    public bool staysigned { get; set; }

    [DataMember(Name = "devicemodel")]
    public string devicemodel { get; set; }

    [DataMember(Name = "devicename")]
    public string devicename { get; set; }

    [DataMember(Name = "deviceos")]
    public string deviceos { get; set; }

    [DataMember(Name = "deviceinfo")]
    public string deviceinfo { get; set; }
  }
  /// <summary>
  /// Filled by ErrorLogger.GetLogFileData when a log file is uploaded.
  /// </summary>
  [DataContract]
  public class ess_logsenden
  {
    [DataMember(Name = "app_name")]
    public string app_name { get; set; }


    [DataMember(Name = "file_type")]
    public string file_type { get; set; }


    [DataMember(Name = "file_name")]
    public string file_name { get; set; }


    [DataMember(Name = "lines")]
    public List<string> lines { get; set; }
  }

  [DataContract]
  public class Ess_MultiQRCode
  {

    /// <summary>
    /// Left null, the items array is omitted from output.
    /// </summary>
    [DataMember(Name = "items", EmitDefaultValue = false)]
    public string[] items;

    [DataMember(Name = "version", EmitDefaultValue = false)]
    public string version = "1.0";

    [DataMember(Name = "type", EmitDefaultValue = false)]
    public string type = "";

  }
  public class Tickets
  {
    [DataMember(Name = "PROJEKTNUMMER", EmitDefaultValue = false)]
    public string PROJEKTNUMMER = "";

    [DataMember(Name = "Ticket", EmitDefaultValue = false)]
    public string Ticket = "";

  }
}
