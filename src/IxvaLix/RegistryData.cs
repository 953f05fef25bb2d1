/*
 * Persists the Clock Programmer's window layout and settings per user. Values are written only to
 * an INI file named after the user, inside a ClockProgrammer folder under the Personal folder,
 * through the kernel32 private-profile API. A read tries that INI file first and then falls back
 * to a registry key under HKEY_CURRENT_USER at the same path, since section names are
 * registry-style paths. Each public getter returns false when neither store holds the value, and
 * each setter writes only to the INI file. Because the INI is checked first, a value once set
 * there shadows any registry value on later reads.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;
using System.Security.Permissions;
using System.IO;

namespace IxvaLix
{
    [ComVisible(false)]
  public static class RegistryData
  {
    [DllImport("kernel32")]
    static extern long WritePrivateProfileString(string Section, string Key, string Value, string FilePath);
    [DllImport("kernel32")]
    static extern int GetPrivateProfileInt(string Section, string Key, int Default, string FilePath);
    [DllImport("kernel32")]
    static extern int GetPrivateProfileString(string Section, string Key, string Default, StringBuilder retVal, int Size, string FilePath);
    [DllImport("kernel32.dll")]
    static extern uint GetPrivateProfileSection(string lpAppName, IntPtr lpReturnedString, uint nSize, string lpFileName);
    [DllImport("kernel32.dll")]
    static extern uint GetPrivateProfileSectionNames(IntPtr lpszReturnBuffer, uint nSize, string lpFileName);


    static string GetIniFileName( )
    {
        // Built from the Personal folder plus `Environment.UserName`, so each user gets their own
        // file. The directory is created if missing, as a side effect of the first use of this
        // class.
        string path = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\ClockProgrammer";
        string fileName = path + "\\cp_" + System.Environment.UserName + ".ini";
        if( !Directory.Exists(path) )
        {
            Directory.CreateDirectory(path);
        }
        return fileName;
    }
    
    #region internal helper methods

    static string strSection_AppLayout = "SOFTWARE\\Clock Programmer\\App Layout";
    static string strSection_Display = "SOFTWARE\\Clock Programmer\\App Layout\\Display";
    static string strSection_Settings = "SOFTWARE\\Clock Programmer\\Settings";
    static string strAppPath = @"SOFTWARE\Clock Programmer";

    /// <summary>
    /// Evaluated once, when the static fields initialize, so the path and folder are fixed for the
    /// whole process.
    /// </summary>
    static string fileName = GetIniFileName();

    #endregion

    #region Shared registery methods

    static private bool GetPrivateProfileSection(string appName, out string[] section)
    {
        section = null;

        if (!File.Exists(fileName))
        {
            return false;
        }
        // Largest buffer the profile section APIs are asked to fill; any section that does not fit
        // is treated as unreadable.
        uint readSize = 32767;
        IntPtr pReadData = Marshal.AllocCoTaskMem((int)readSize);
        uint sizeGet = GetPrivateProfileSection(appName, pReadData,
 readSize, fileName);
        //If read all the data,there must have (readSize - 2) byte length,
        //the last two byte is '\0'
        if (sizeGet == readSize - 2 || sizeGet == 0)
        {
            Marshal.FreeCoTaskMem(pReadData);
            return false;
        }

        StringBuilder sbAll = new StringBuilder((int)sizeGet);
        // Copies `sizeGet - 1` bytes, one byte per char (ANSI), and drops the final terminator.
        // For example, the data `A=1\0B=2\0` gives `sizeGet` 8; seven chars are copied, and the
        // split yields `["A=1","B=2"]`.
        for (int i = 0; i < sizeGet - 1; i++)
        {
            sbAll.Append((char)Marshal.ReadByte((IntPtr)(pReadData.ToInt64() + i)));
        }
        Marshal.FreeCoTaskMem(pReadData);
        section = sbAll.ToString().Split(new char[1] { '\0' });

        return true;
    }

    static private bool SectionNames(out string[] sections)
    {
        uint readSize = 32767;
        IntPtr pReadData = Marshal.AllocCoTaskMem((int)readSize);
        uint sizeGet = GetPrivateProfileSectionNames(pReadData, readSize, fileName);
        if (sizeGet == 0)
        {
            Marshal.FreeCoTaskMem(pReadData);
            sections = null;
            return false;
        }

        string strValue = Marshal.PtrToStringAnsi(pReadData, (int)sizeGet);
        // clean up pointer
        Marshal.FreeCoTaskMem(pReadData);
        // sizeGet returned as the trimed length, get rid of the last section
        // because it always return double '\0'
        strValue = strValue.Substring(0, strValue.Length - 1);
        // For example, names `S1\0S2\0` give `sizeGet` 6; trimming one char leaves `S1\0S2`, which
        // splits into `["S1","S2"]`.
        sections = strValue.Split(new char[1] { '\0' });
        return true;
    }


    static private bool KeyNames(string sectionName, out string[] keys)
    {
        string[] list;
        bool result = GetPrivateProfileSection(sectionName, out list);

        if (result)
        {
            // Replaces each `key=value` entry in place with the text before its first `=`. An
            // entry with no `=` is kept whole, and an empty entry becomes null.
            for (int i = 0; i < list.Length; i++)
            {
                string keyName = null;

                for (int j = 0; j < list[i].Length; j++)
                {
                    if (list[i][j] == '=')
                    {
                        break;
                    }
                    keyName += list[i][j];
                }
                list[i] = keyName;
            }
        }
        else
        {
            keys = null;
            return false;
        }

        keys = list;
        return true;
    }

    static private bool CheckIniSection(string sectionName)
    {
        string[] list = null;
        bool flag = SectionNames(out list);

        if (flag)
        {
            for (int i = 0; i < list.Length; i++)
            {
                // Section names are matched case-insensitively, but `CheckIniKey` below compares
                // key names with case-sensitive `==`.
                if (list[i].ToUpper() == sectionName.ToUpper())
                {
                    return true;
                }
            }
        }

        return false;
    }

    static private bool CheckIniKey(string sectionName, string key)
    {
        string[] list = null;
        bool flag = KeyNames(sectionName, out list);

        if (!flag)
        {
            return false;
        }

        for (int i = 0; i < list.Length; i++)
        {
            if (list[i] == key)
            {
                return true;
            }
        }

        return false;
    }

    static private int ReadInt(string Section, string Key, int Default)
    {
        // The kernel32 call returns `Default` when the key is missing or its text is not a number.
        return GetPrivateProfileInt(Section, Key, Default, fileName);
    }

    static private string ReadString(string Section, string Key, string Default)
    {
        // Values longer than 254 characters come back cut off at the buffer size.
        StringBuilder sb = new StringBuilder(255);
        GetPrivateProfileString(Section, Key, Default, sb, 255, fileName);
        return sb.ToString();
    }

    static private void WriteString(string Section, string Key, string Value)
    {
        WritePrivateProfileString(Section, Key, Value, fileName);
    }

    static private bool CheckRegistryKey( string RegistryPath )
    {
        RegistryKey RegKey = Registry.CurrentUser.OpenSubKey(RegistryPath);
        if (RegKey == null)
        {
            return false;
        }
        else
        {
            RegKey.Close();
            return true;
        }
    }

    static private bool CheckRegistryValue( string RegistryPath, string ValueName )
    {
        // Assumes the key exists; callers reach this only through `CheckRegistryKey(...) && ...`,
        // and that short-circuit order keeps `RegKey` from being null.
        RegistryKey RegKey = Registry.CurrentUser.OpenSubKey(RegistryPath);
        if (RegKey.GetValue(ValueName) == null)
        {
            RegKey.Close();
            return false;
        }
        else
        {
            RegKey.Close();
            return true;
        }
    }

    /// <summary>
    /// Tries the INI section first, then an HKCU subkey with the same path as `Section`. The
    /// registry value's text is parsed with `Convert.ToInt32`, so `Default` has no effect on that
    /// path. When neither source has the key, `Result` is 0 and the method returns false.
    /// </summary>
    static private bool ReadInt( 
        string Section, string Key, int Default, out int Result)
    {
        if (CheckIniSection(Section) && CheckIniKey(Section, Key))
        {
            Result = ReadInt(Section, Key, Default);
            return true;
        }
        
        // check registry key
        if ( CheckRegistryKey( Section ) && CheckRegistryValue( Section, Key ) )
        {
            RegistryKey RegKey = Registry.CurrentUser.OpenSubKey(Section);
            Result = Convert.ToInt32(RegKey.GetValue(Key).ToString());
            RegKey.Close();
            return true;
        }

        Result = 0;
        return false;
    }

    static private bool ReadString(
        string Section, string Key, string Default, out string Result)
    {
        // Both INI checks call `GetPrivateProfileSectionNames`/`GetPrivateProfileSection` again,
        // so each read parses the file several times before the actual lookup.
        if (CheckIniSection(Section) && CheckIniKey(Section, Key))
        {
            Result = ReadString(Section, Key, Default);
            return true;
        }

        // check registry key
        if ( CheckRegistryKey( Section ) && CheckRegistryValue( Section, Key ) )
        {
            RegistryKey RegKey = Registry.CurrentUser.OpenSubKey(Section);
            Result = RegKey.GetValue(Key).ToString();
            RegKey.Close();
            return true;
        }

        // The empty string on failure is what every public string getter passes back to its
        // caller.
        Result = "";
        return false;
    }

    static private bool CheckHKLM_RegistryKey( string RegistryPath )
    {
        RegistryKey RegKey = Registry.LocalMachine.OpenSubKey(RegistryPath);
        if (RegKey == null)
        {
            return false;
        }
        else
        {
            RegKey.Close();
            return true;
        }
    }

    static private bool CheckHKLM_RegistryValue( string RegistryPath, string ValueName )
    {
        // Same precondition as `CheckRegistryValue`: the HKLM key must have been found first.
        RegistryKey RegKey = Registry.LocalMachine.OpenSubKey(RegistryPath);
        if (RegKey.GetValue(ValueName) == null)
        {
            RegKey.Close();
            return false;
        }
        else
        {
            RegKey.Close();
            return true;
        }
    }

    /// <summary>
    /// Reads "Path" from the INI file, where SetAppPath writes it, then from HKEY_LOCAL_MACHINE.
    /// HKCU is not consulted.
    /// </summary>
    public static bool GetAppPath( out string Result )
    {
        Result = "";

        if (CheckIniSection(strAppPath) && CheckIniKey(strAppPath, "Path"))
        {
            Result = ReadString(strAppPath, "Path", "");
            return true;
        }

        // On any early return here, `Result` stays at the empty string set above.
        if( !CheckHKLM_RegistryKey( strAppPath ) )
            return false;

        if( !CheckHKLM_RegistryValue( strAppPath, "Path" ) )
            return false;
            
        RegistryKey RegKey = Registry.LocalMachine.OpenSubKey(strAppPath);
        Result = RegKey.GetValue("Path").ToString();
        RegKey.Close();
        return true;
    }

    public static void SetAppPath( string Value )
    {
        WriteString(strAppPath, "Path", Value);
    }

    #endregion

  #region Top of the main window

    /// <summary>
    /// Each getter in this class returns whether the value was found; on a miss `Result` is 0 (or
    /// "" for strings), because the overloaded `ReadInt`/`ReadString` assigns it.
    /// </summary>
    public static bool GetTop(out int Result)
    {
        Result = 0;
        if (!ReadInt(strSection_AppLayout, "TOP", 0, out Result))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Writes only to the INI file, so from then on reads find it there and never reach the
    /// registry copy.
    /// </summary>
    public static void SetTop(int Value)
    {
        WriteString(strSection_AppLayout, "TOP", Value.ToString());
    }

  #endregion

  #region Maximized main window

    public static bool GetMaximized(out int Result)
    {
        Result = 0;
        if (!ReadInt(strSection_AppLayout, "MAXIMIZED", 0, out Result))
        {
            return false;
        }
        return true;
    }

    public static void SetMaximized(int Value)
    {
        WriteString(strSection_AppLayout, "MAXIMIZED", Value.ToString());
    }

  #endregion

#region Right of the main window

    public static bool GetRight(out int Result)
    {
        // `Result` needs no prior assignment, because the out parameter of `ReadInt` always sets
        // it.
        if (!ReadInt(strSection_AppLayout, "RIGHT", 0, out Result))
        {
            return false;
        }
        return true;
    }

    public static void SetRight(int Value)
    {
        WriteString(strSection_AppLayout, "RIGHT", Value.ToString());
    }


#endregion

#region Left of the main window

    public static bool GetLeft(out int Result)
    {
        Result = 0;
        if (!ReadInt(strSection_AppLayout, "LEFT", 0, out Result))
        {
            return false;
        }
        return true;
    }

    public static void SetLeft(int Value)
    {
        WriteString(strSection_AppLayout, "LEFT", Value.ToString());
    }

#endregion

#region Bottom of the main window

    public static bool GetBottom(out int Result)
    {
        Result = 0;
        if (!ReadInt(strSection_AppLayout, "BOTTOM", 0, out Result))
        {
            return false;
        }
        return true;
    }

    public static void SetBottom(int Value)
    {
        WriteString(strSection_AppLayout, "BOTTOM", Value.ToString());
    }

#endregion

#region PG Column Widths

    /// <summary>
    /// Stored as a single string under the Display section; this class neither splits nor checks
    /// its format.
    /// </summary>
    public static bool GetColumnWidth(out string Result)
    {
        Result = "";
        if (!ReadString(strSection_Display, "COLUMN_WIDTH", "", out Result))
        {
            return false;
        }
        return true;
    }

    public static void SetColumnWidth(string Value)
    {
        WriteString(strSection_Display, "COLUMN_WIDTH", Value);
    }

#endregion

#region Last JED Path

    public static bool GetLastJedPath(out string Result)
    {
        Result = "";
        if (!ReadString(strSection_Settings, "LAST_JED_PATH", "", out Result))
        {
            return false;
        }
        return true;
    }

    public static void SetLastJedPath(string Value)
    {
        WriteString(strSection_Settings, "LAST_JED_PATH", Value);
    }

#endregion

#region Last Device Family

    public static bool GetDeviceFamily(out string Result)
    {
        Result = "";
        if (!ReadString(strSection_Settings, "DEVICE_FAMILY", "", out Result))
        {
            return false;
        }
        return true;
    }

    public static void SetDeviceFamily(string Value)
    {
        WriteString(strSection_Settings, "DEVICE_FAMILY", Value);
    }

#endregion

#region Last Device

    public static bool GetDevice(out string Result)
    {
        Result = "";
        if (!ReadString(strSection_Settings, "DEVICE", "", out Result))
        {
            return false;
        }
        return true;
    }

    public static void SetDevice(string Value)
    {
        WriteString(strSection_Settings, "DEVICE", Value);
    }

#endregion

#region Communication Port

    public static bool GetPort(out string Result)
    {
        Result = "";
        if (!ReadString(strSection_Settings, "PORT", "", out Result))
        {
            return false;
        }
        return true;
    }

    public static void SetPort(string Value)
    {
        WriteString(strSection_Settings, "PORT", Value);
    }

#endregion

  #region Current Document Type
    
    /// <summary>
    /// Read through the same INI-then-HKCU lookup as the other settings; a missing value gives 0
    /// and a false return.
    /// </summary>
    public static bool GetView(out int Result)
    {
        Result = 0;
        if (!ReadInt(strSection_Settings, "VIEW", 0, out Result))
        {
            return false;
        }
        return true;
    }

    public static void SetView(int Value)
    {
        WriteString(strSection_Settings, "VIEW", Value.ToString());
    }

#endregion

#region Sizeable Document Views

    /// <summary>
    /// The sizeable view's width and height are stored as separate integer keys in the Display
    /// section.
    /// </summary>
    public static bool GetSizeableViewWidth(out int Result)
    {
        Result = 0;
        if (!ReadInt(strSection_Display, "SIZEABLE_VIEW_WIDTH", 0, out Result))
        {
            return false;
        }
        return true;
    }

    public static void SetSizeableViewWidth(int Value)
    {
        WriteString(strSection_Display, "SIZEABLE_VIEW_WIDTH", Value.ToString());
    }

    public static bool GetSizeableViewHeight(out int Result)
    {
        Result = 0;
        if (!ReadInt(strSection_Display, "SIZEABLE_VIEW_HEIGHT", 0, out Result))
        {
            return false;
        }
        return true;
    }

    public static void SetSizeableViewHeight(int Value)
    {
        WriteString(strSection_Display, "SIZEABLE_VIEW_HEIGHT", Value.ToString());
    }

#endregion
}
}
