/*
 * Summarises what is selected in a file ListView and a folder TreeView, so callers can tell which
 * file and folder actions apply. SelectedFileStatus reads the selection once, in its constructor.
 * It stores the item names and derives encode and decode flags from status markers in each item's
 * last column; its properties only read that snapshot. SelectedFolderStatus works from the folder
 * path string it is given. Both check membership of the file safe by comparing the path's start
 * with a culture text.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using FormsLibrary;

namespace SecretDataManager
{
    public class SelectedFileStatus
    {
        private String folder;
        private String[] files;
        private int encode;
        private int decode;
        private ListView listView;
        private FormsLibrary.GlobalVars gVars;         

        public SelectedFileStatus(String _folder, ListView _listView, FormsLibrary.GlobalVars _gVars)
        {
            listView = _listView;
            folder = _folder;
            gVars = _gVars;

            // With nothing selected, files stays null and both flags are 0, so every action
            // property returns false.
            if (_listView.SelectedItems.Count == 0)
            {
                files = null;
                encode = 0;
                decode = 0;
                return;
            }

            files = new String[_listView.SelectedItems.Count];
            // Both flags start allowed and each selected item can only clear them, so the result
            // is what all items permit. Example: an item marked ED:DECODE; clears encode, then one
            // marked ED:ENCODE; clears decode, leaving neither. An item with no marker changes
            // nothing.
            encode = 1;
            decode = 1;
            for (int i = 0; i < _listView.SelectedItems.Count; i++)
            {
                files[i] = _listView.SelectedItems[i].Text;
                // Once both flags are cleared, the status check is skipped, but names are still
                // collected for every item.
                if (decode == 0 && encode == 0)
                {
                    continue;
                }                    
                // The markers are read from the subitem under the last column, so each item needs
                // a subitem there.
                String statusText = _listView.SelectedItems[i].SubItems[_listView.Columns.Count - 1].Text;
                if (statusText.IndexOf("ED:NON;") > -1)
                {
                    decode = 0;
                    encode = 0;
                }
                else if (statusText.IndexOf("ED:DECODE;") > -1)
                {
                    encode = 0;
                }
                else if (statusText.IndexOf("ED:ENCODE;") > -1)
                {
                    decode = 0;
                }
            }           
        }

        public bool IsInFileSafe
        {
            get
            {
                // True only when the folder path begins with the localized file safe text; a null
                // or empty folder gives false.
                if (String.IsNullOrEmpty(folder) ||
                    folder.StartsWith(this.gVars.culture.GetCultureText("file_safe")) == false)
                {
                    return false;                        
                }
                return true;
            }
        }

        public bool DeleteCopyMove
        {
            get
            {
                if (files == null)
                {
                    return false;          
                }
                return true;
            }
        }

        public bool Rename
        {
            get
            {
                // Rename needs exactly one selected file.
                if (files == null || files.Length > 1)
                {
                    return false;
                }
                return true;
            }
        }

        public bool Encode
        {
            get
            {
                if (encode != 1)
                {
                    return false;
                }
                return true;
            }
        }

        public bool Decode
        {
            get
            {
                if (decode != 1)
                {
                    return false;
                }
                return true;
            }
        }
         
        public void Select()
        {
            if (files != null)
                listView.Select();
        }

    }

    public class SelectedFolderStatus
    {
        private String folder;
        private TreeView treeView;
        private FormsLibrary.GlobalVars gVars;                

        public SelectedFolderStatus(String _folder, TreeView _treeView, FormsLibrary.GlobalVars _gVars)
        {
            folder = _folder;
            treeView = _treeView;
            gVars = _gVars;
        }
        
        
        public bool SelectedExceptRoot
        {
            get
            {
                if (String.IsNullOrEmpty(folder))
                {
                    return false;
                }
                // Splits on backslash. "A" gives one part and false, while "A\B" gives two parts
                // and true, so only folders below a top-level node count. A trailing backslash
                // also yields two parts.
                String[] namesPerFolders = folder.Split(new char[] { '\\' });
                if (namesPerFolders.Length <= 1)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsFileSafe
        {
            get
            {
                if (String.IsNullOrEmpty(folder) ||
                    folder.StartsWith(this.gVars.culture.GetCultureText("file_safe")) == false)
                {
                    return false;
                }
                return true;
            }
        }

        public bool Selected
        {
            get
            {
                if (String.IsNullOrEmpty(folder))
                {
                    return false;          
                }
                return true;
            }
        }

        public void Select()
        {
            // Focuses the tree only when a folder path was given.
            if (String.IsNullOrEmpty(folder) == false)
                treeView.Select();
        }        
    }
}
