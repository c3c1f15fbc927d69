/*
 * Registers, for the current user only, an in-process COM server path for a fixed set of class
 * IDs, pointing at an OCX beside this executable. It then records this folder under a per-user
 * settings key and starts Azami.exe from the same folder. Both registry steps swallow any
 * exception, so the launch still happens if writing fails.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

internal static class AzamiLauncher
{
    private static readonly string[] ClassIds =
    {
        "{F9043C85-F6F2-101A-A3C9-08002B2F49FB}",
        "{3C4F3BE3-47EB-101B-A3C9-08002B2F49FB}",
        "{3C4F3BE5-47EB-101B-A3C9-08002B2F49FB}",
        "{3C4F3BE7-47EB-101B-A3C9-08002B2F49FB}",
        "{7629CFA2-3FE5-101B-A3C9-08002B2F49FB}",
        "{7629CFA4-3FE5-101B-A3C9-08002B2F49FB}"
    };

    private static void Main()
    {
        // Every path below comes from the folder holding this launcher, so the OCX and Azami.exe
        // must sit alongside it.
        string baseDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        string ocxPath = Path.Combine(baseDirectory, "COMDLG32.OCX");
        // Writing both the native and the WOW6432Node views makes each class ID resolve for 32-bit
        // and 64-bit lookups.
        string[] registryRoots =
        {
            @"Software\Classes\CLSID",
            @"Software\Classes\WOW6432Node\CLSID"
        };

        try
        {
            foreach (string registryRoot in registryRoots)
            {
                foreach (string classId in ClassIds)
                {
                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey(registryRoot + "\\" + classId + @"\InprocServer32"))
                    {
                        if (key != null)
                        {
                            // A null name sets the key's default value, which holds the server
                            // path.
                            key.SetValue(null, ocxPath);
                            key.SetValue("ThreadingModel", "Apartment");
                        }
                    }
                }
            }
        }
        catch
        {
        }

        try
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\VB and VBA Program Settings\Garvolio\Azami\Setting"))
            {
                if (key != null)
                {
                    key.SetValue("InstallPath", baseDirectory);
                }
            }
        }
        catch
        {
        }

        string targetPath = Path.Combine(baseDirectory, "Azami.exe");

        ProcessStartInfo psi = new ProcessStartInfo();
        psi.FileName = targetPath;
        psi.WorkingDirectory = baseDirectory;
        psi.UseShellExecute = true;
        Process.Start(psi);
    }
}
