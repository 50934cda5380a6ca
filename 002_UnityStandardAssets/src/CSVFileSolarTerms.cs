/*
 * Loads the solar-term table from a CSV file in the streaming-assets folder into a dictionary
 * keyed by the first column, with the second and third columns stored as descript and custom. On
 * Android the file is fetched with a blocking WWW request. It is then parsed by readcsv, split and
 * makefield, which honour quoted fields, doubled quotes, backslash escapes, a UTF-8 byte-order
 * mark and # comment lines. On other platforms each line after the first is trimmed and split on
 * commas without quote handling. The single-argument readcsv is internal, so other classes in the
 * assembly can parse CSV text with it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class CSVFileSolarTerms : MonoBehaviour
{
    public static Dictionary<string, SolarTermsInfo> OpenCSV(string name)//读取CSV文件
    {
        Dictionary<string, SolarTermsInfo> tempDictionary = new Dictionary<string, SolarTermsInfo>();
        if (Application.platform == RuntimePlatform.Android)
        {
            // Android keeps streaming assets inside the APK, out of reach of FileStream, so WWW is
            // used and polled until done; the wait blocks the caller.
            WWW reader = new WWW(Application.streamingAssetsPath + "/" + name);
            while (!reader.isDone) { }
            if (!string.IsNullOrEmpty(reader.error))
            {
                Debug.Log(reader.error);
                return tempDictionary;
            }
            List<List<string>> csvData = readcsv(reader.text);
            foreach (var item in csvData)
            {
                // Each parsed line is treated as data; a row with fewer than three fields or a
                // repeated first column throws, is logged and is left out.
                try
                {
                    SolarTermsInfo myInfo;
                    myInfo.idcn = item[0];
                    myInfo.descript = item[1];
                    myInfo.custom = item[2];
                    tempDictionary.Add(myInfo.idcn, myInfo);
                }
                catch (Exception e)
                {
                    Debug.LogError("" + e);
                }
            }
        }
        else
        {
            // The using declarations close the file also when a row throws.
            using FileStream fs = new FileStream(Application.streamingAssetsPath + "/" + name, FileMode.Open, FileAccess.Read);
            using StreamReader sr = new StreamReader(fs, Encoding.UTF8);

            string strLine = "";
            // Skips the first line as the header.
            sr.ReadLine();
            while ((strLine = sr.ReadLine()) != null)
            {
                strLine = strLine.Trim();
                // Because empty entries are removed and quotes are not parsed, a description
                // containing a comma or an empty column moves the later fields.
                string[] aryLine = strLine.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (aryLine.Length == 0)
                {
                    continue;
                }
                SolarTermsInfo myInfo;
                myInfo.idcn = aryLine[0];
                myInfo.descript = aryLine[1];
                myInfo.custom = aryLine[2];
                // A short row or a repeated first column throws out of the method here instead of
                // being skipped.
                tempDictionary.Add(myInfo.idcn, myInfo);
            }
            sr.Close();
            fs.Close();
        }
        return tempDictionary;
    }

    /// <summary>
    /// Parses text that is already loaded, using UTF-8 for the byte-level field splitting.
    /// </summary>
    internal static List<List<string>> readcsv(string strin)
    {
        return readcsv(strin, Encoding.UTF8);
    }

    static List<List<string>> readcsv(string strin, Encoding encoding)
    {
        List<List<string>> values = new List<List<string>>();

        // Removing every carriage return first lets CRLF and LF text split the same way on
        // newline.
        strin = strin.Replace("\r", "");
        string[] lines = strin.Split("\n"[0]);
        if (lines.Length > 0)
        {
            // Checks whether the first line begins with the byte-order mark character, whose UTF-8
            // form is EF BB BF, and cuts those three bytes off.
            byte[] bline = encoding.GetBytes(lines[0]);
            if (bline.Length >= 3)
            {
                if (bline[0] == 0xef && bline[1] == 0xbb && bline[2] == 0xbf)
                {
                    lines[0] = encoding.GetString(bline, 3, bline.Length - 3);
                }
            }
        }

        for (int i = 0; i < lines.Length; i++)
        {
            // Blank lines and lines beginning with # are not returned.
            if (string.IsNullOrEmpty(lines[i]) || lines[i].StartsWith("#"))
            {
                continue;
            }
            List<string> fields = split(lines[i], encoding);
            values.Add(fields);
        }
        return values;
    }
    static List<string> split(string line, Encoding encoding)
    {
        // Scanning bytes is enough, because all bytes of non-ASCII UTF-8 characters are 0x80 or
        // higher and never equal a comma, quote or backslash.
        byte[] bline = encoding.GetBytes(line);
        List<string> fields = new List<string>();
        int lastIndex = bline.Length - 1;

        List<byte> bfield = new List<byte>();
        bool inquote = false;

        for (int i = 0; i < bline.Length; i++)
        {
            char letter = (char)bline[i];
            switch (letter)
            {
                case ',':
                    if (inquote)
                    {
                        bfield.Add(bline[i]);
                    }
                    else
                    {
                        fields.Add(makefield(ref bfield, encoding));
                        bfield.Clear();
                    }
                    break;
                case '\"':
                    // Quotes are kept and only switch whether a comma splits; for example a,"b,c"
                    // gives a and "b,c", which makefield turns into b,c.
                    inquote = !inquote;
                    bfield.Add((byte)'\"');
                    break;
                case '\\':
                    // Backslash-n and backslash-t become newline and tab, backslash-r is dropped,
                    // and any other backslash stays while the next byte is read normally; a
                    // backslash ending the line is kept.
                    if (i < lastIndex)
                    {
                        letter = (char)bline[i + 1];
                        switch (letter)
                        {
                            case 'n':
                                bfield.Add((byte)'\n');
                                i++;
                                break;
                            case 't':
                                bfield.Add((byte)'\t');
                                i++;
                                break;
                            case 'r':
                                i++;
                                break;
                            default:
                                bfield.Add((byte)'\\');
                                break;
                        }
                    }
                    else
                    {
                        bfield.Add((byte)'\\');
                    }
                    break;
                default:
                    bfield.Add(bline[i]);
                    break;
            }
        }
        // Adds the field after the last comma, which has no comma of its own to close it.
        fields.Add(makefield(ref bfield, encoding));
        bfield.Clear();
        return fields;
    }
    /// <summary>
    /// Removes one pair of enclosing quotes when the field has at least two bytes and both ends are
    /// quotes. It then turns each doubled quote into one and drops unpaired quotes, so a lone quote
    /// byte yields an empty field.
    /// </summary>
    static string makefield(ref List<byte> bl, Encoding encoding)
    {
        if (bl.Count > 1)
        {
            if (bl[0] == '\"' && bl[bl.Count - 1] == '\"')
            {
                bl.RemoveAt(0);
                bl.RemoveAt(bl.Count - 1);
            }
        }
        for (int i = 0; i < bl.Count; )
        {
            if (bl[i] == '\"')
            {
                if (i < bl.Count - 1 && bl[i + 1] == '\"')
                {
                    bl.RemoveAt(i + 1);
                    i++;
                }
                else
                {
                    bl.RemoveAt(i);
                }
            }
            else
            {
                i++;
            }
        }
        return encoding.GetString(bl.ToArray());
    }
}
