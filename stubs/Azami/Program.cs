// A plain stand-in for the game Azami.exe, which can't be had here: it prints what the launcher
// prepared for it.
using System;
using Microsoft.Win32;

internal static class Azami
{
    private static void Main()
    {
        Console.WriteLine(Environment.CurrentDirectory);
        Console.WriteLine(Read(@"Software\VB and VBA Program Settings\Garvolio\Azami\Setting", "InstallPath"));
        Console.WriteLine(Read(@"Software\Classes\CLSID\{F9043C85-F6F2-101A-A3C9-08002B2F49FB}\InprocServer32", null));
    }

    // An unreadable registry gives an empty value, as VB's GetSetting gives its default.
    private static string Read(string keyName, string valueName)
    {
        try
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyName))
            {
                return key == null ? "" : (string)key.GetValue(valueName, "");
            }
        }
        catch
        {
            return "";
        }
    }
}
