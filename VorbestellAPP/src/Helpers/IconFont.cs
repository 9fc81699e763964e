/*
 * Defines a second static table of icon-font glyph strings in the Unicode Private Use Area, with
 * the same names and values as ess_icon_font in the Fonts namespace, except that it has Icon104
 * where that class has Timespan. Because every member is a const string, callers get the value
 * compiled in, and callers in other assemblies keep an old value until they are rebuilt. Which
 * glyph appears depends on the font applied to the element showing the string, because the code
 * point alone carries no picture. Warnings are disabled for the whole file.
 */
#pragma warning disable
namespace VorbestellAPP.Helpers;

/// <summary>
/// Holds no state and cannot be instantiated; every lookup is a direct constant reference such as
/// IconFont.QR_Code.
/// </summary>
public static class IconFont
{
    /// <summary>
    /// Icon1 to Icon3 do not follow the sequential U+E900-based numbering used from Icon4 on.
    /// </summary>
    public const string Icon1 = "�";
    public const string Icon2 = "\u0001";
    public const string Icon3 = " ";
    /// <summary>
    /// Icon4 through Icon104 map to consecutive code points, U+E900 + (N − 4); for Icon50 that is
    /// 0xE900 + 46 = 0xE92E.
    /// </summary>
    public const string Icon4 = "\uE900";
    public const string Icon5 = "\uE901";
    public const string Icon6 = "\uE902";
    public const string Icon7 = "\uE903";
    public const string Icon8 = "\uE904";
    public const string Icon9 = "\uE905";
    public const string Icon10 = "\uE906";
    public const string Icon11 = "\uE907";
    public const string Icon12 = "\uE908";
    public const string Icon13 = "\uE909";
    public const string Icon14 = "\uE90A";
    public const string Icon15 = "\uE90B";
    public const string Icon16 = "\uE90C";
    public const string Icon17 = "\uE90D";
    public const string Icon18 = "\uE90E";
    public const string Icon19 = "\uE90F";
    public const string Icon20 = "\uE910";
    public const string Icon21 = "\uE911";
    public const string Icon22 = "\uE912";
    public const string Icon23 = "\uE913";
    public const string Icon24 = "\uE914";
    public const string Icon25 = "\uE915";
    public const string Icon26 = "\uE916";
    public const string Icon27 = "\uE917";
    public const string Icon28 = "\uE918";
    public const string Icon29 = "\uE919";
    public const string Icon30 = "\uE91A";
    public const string Icon31 = "\uE91B";
    public const string Icon32 = "\uE91C";
    public const string Icon33 = "\uE91D";
    public const string Icon34 = "\uE91E";
    public const string Icon35 = "\uE91F";
    public const string Icon36 = "\uE920";
    public const string Icon37 = "\uE921";
    public const string Icon38 = "\uE922";
    public const string Icon39 = "\uE923";
    public const string Icon40 = "\uE924";
    public const string Icon41 = "\uE925";
    public const string Icon42 = "\uE926";
    public const string Icon43 = "\uE927";
    public const string Icon44 = "\uE928";
    public const string Icon45 = "\uE929";
    public const string Icon46 = "\uE92A";
    public const string Icon47 = "\uE92B";
    public const string Icon48 = "\uE92C";
    public const string Icon49 = "\uE92D";
    public const string Icon50 = "\uE92E";
    public const string Icon51 = "\uE92F";
    public const string Icon52 = "\uE930";
    public const string Icon53 = "\uE931";
    public const string Icon54 = "\uE932";
    public const string Icon55 = "\uE933";
    public const string Icon56 = "\uE934";
    public const string Icon57 = "\uE935";
    public const string Icon58 = "\uE936";
    public const string Icon59 = "\uE937";
    public const string Icon60 = "\uE938";
    public const string Icon61 = "\uE939";
    public const string Icon62 = "\uE93A";
    public const string Icon63 = "\uE93B";
    public const string Icon64 = "\uE93C";
    public const string Icon65 = "\uE93D";
    public const string Icon66 = "\uE93E";
    public const string Icon67 = "\uE93F";
    public const string Icon68 = "\uE940";
    public const string Icon69 = "\uE941";
    public const string Icon70 = "\uE942";
    public const string Icon71 = "\uE943";
    public const string Icon72 = "\uE944";
    public const string Icon73 = "\uE945";
    public const string Icon74 = "\uE946";
    public const string Icon75 = "\uE947";
    public const string Icon76 = "\uE948";
    public const string Icon77 = "\uE949";
    public const string Icon78 = "\uE94A";
    public const string Icon79 = "\uE94B";
    public const string Icon80 = "\uE94C";
    public const string Icon81 = "\uE94D";
    public const string Icon82 = "\uE94E";
    public const string Icon83 = "\uE94F";
    public const string Icon84 = "\uE950";
    public const string Icon85 = "\uE951";
    public const string Icon86 = "\uE952";
    public const string Icon87 = "\uE953";
    public const string Icon88 = "\uE954";
    public const string Icon89 = "\uE955";
    /// <summary>
    /// Delete replaces the name Icon90 but keeps its position in the sequence, U+E956.
    /// </summary>
    public const string Delete = "\uE956";
    public const string Icon91 = "\uE957";
    public const string Icon92 = "\uE958";
    public const string Icon93 = "\uE959";
    public const string Icon94 = "\uE95A";
    public const string Icon95 = "\uE95B";
    public const string Icon96 = "\uE95C";
    public const string Icon97 = "\uE95D";
    public const string Icon98 = "\uE95E";
    public const string Icon99 = "\uE95F";
    public const string Icon100 = "\uE960";
    public const string Icon101 = "\uE961";
    public const string Icon102 = "\uE962";
    public const string Icon103 = "\uE963";
    /// <summary>
    /// Icon104 at U+E964 keeps the run unbroken, so this table covers every code point from U+E900
    /// to U+E966 exactly once.
    /// </summary>
    public const string Icon104 = "\uE964";
    /// <summary>
    /// QR_Code and Ausweis sit directly after Icon104, at U+E965 and U+E966.
    /// </summary>
    public const string QR_Code = "\uE965";
    public const string Ausweis = "\uE966";
}
