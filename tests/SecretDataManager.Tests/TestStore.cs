using System;
using System.IO;
using System.Windows.Forms;
using FormsLibrary;
using Microsoft.Win32;
using Xunit;

namespace SecretDataManager.Tests
{
    /// <summary>Tests that touch the user store (registry, users.sdm, isolated storage) run one at a time.</summary>
    [CollectionDefinition("Store")]
    public class StoreCollection
    {
    }

    public static class TestStore
    {
        /// <summary>Removes the user store and the program's local data, as before a first start.</summary>
        public static void Clear()
        {
            DeleteRegistryStore();
            if (Directory.Exists(Safeway.LocalDataDir))
            {
                Directory.Delete(Safeway.LocalDataDir, true);
            }
            new IOUtility(null).SaveManagerIsolateStorage(Safeway.UserManagerFileIsolated, "");
        }

        /// <summary>Removes the store's registry value (Mono's registry keeps a deleted key's values).</summary>
        public static void DeleteRegistryStore()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(IOUtility.RegistryPath, true))
            {
                if (key != null)
                {
                    key.DeleteValue(IOUtility.RegistryValue, false);
                }
            }
        }

        /// <summary>The program's GlobalVars on an empty store, with one user added (current, not logged in).</summary>
        public static GlobalVars WithUser(string name, string password)
        {
            Clear();
            GlobalVars gVars = new GlobalVars();
            gVars.userManager.AddNewUser(name, password, "en", "1", true, true);
            return gVars;
        }

        /// <summary>A folder of its own under the temporary folder, for a test's files.</summary>
        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "sdm-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Runs action; each modal dialog it opens gets answer(form) called and is then closed with
        /// the form's DialogResult (OK when answer leaves it None). Returns how many were answered.
        /// </summary>
        public static int AnswerDialogs(Action<Form> answer, Action action)
        {
            int count = 0;
            using (Timer timer = new Timer())
            {
                timer.Interval = 50;
                timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms)
                    {
                        if (form.Modal && form.Visible)
                        {
                            count++;
                            if (answer != null)
                            {
                                answer(form);
                            }
                            if (form.DialogResult == DialogResult.None)
                            {
                                form.DialogResult = DialogResult.OK;
                            }
                            break;
                        }
                    }
                };
                timer.Start();
                action();
            }
            return count;
        }

        /// <summary>The tree path of a folder under a drive node ("/" under Mono, joined with '\').</summary>
        public static string TreePath(string absPath)
        {
            return "/\\" + absPath.Substring(1).Replace('/', '\\');
        }

        /// <summary>The main window of ann (current user, not logged in), shown.</summary>
        public static SecretDataManagerForm ShownForm()
        {
            WithUser("ann", "pw");
            SecretDataManagerForm form = new SecretDataManagerForm();
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>Picks the folder in the DlgFolder picker and presses its OK button; other dialogs get OK.</summary>
        public static Action<Form> PickFolder(string folder)
        {
            return f =>
            {
                if (f is CompanyDefault)
                {
                    ((displayFileList)((CompanyDefault)f).InfoAreaControl).InitTreeNodeByPath(TreePath(folder));
                    Find<Button>(f, "button_ok").PerformClick();
                }
                else
                {
                    f.DialogResult = DialogResult.OK;
                }
            };
        }

        /// <summary>Every text the form shows, to tell which message a dialog gave.</summary>
        public static string AllText(Control control)
        {
            string text = control.Text + "|";
            foreach (Control child in control.Controls)
            {
                text += AllText(child);
            }
            return text;
        }

        /// <summary>Reads a dialog's texts (AllText) and closes it with OK.</summary>
        public static Action<Form> Read(Action<string> text)
        {
            return f =>
            {
                text(AllText(f));
                f.DialogResult = DialogResult.OK;
            };
        }

        /// <summary>The control named name anywhere under parent (Controls.Find, searching all children), as a T.</summary>
        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>The first T under root (depth first, a control before its children) that matches; null if none.</summary>
        public static T Find<T>(Control root, Func<T, bool> match) where T : Control
        {
            foreach (Control child in root.Controls)
            {
                T found = (child as T != null && match((T)child)) ? (T)child : Find<T>(child, match);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>Every control under parent, depth first, a control before its children.</summary>
        public static Control[] AllControls(Control parent)
        {
            System.Collections.Generic.List<Control> all = new System.Collections.Generic.List<Control>();
            foreach (Control c in parent.Controls)
            {
                all.Add(c);
                all.AddRange(AllControls(c));
            }
            return all.ToArray();
        }
    }
}
