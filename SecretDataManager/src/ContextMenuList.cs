/*
 * Builds and drives the right-click menu of a file list view, where each handler picks a root
 * folder according to which list view it serves and runs a file operation on the selected items'
 * texts appended to that root. AdjustEnableMenuList rebuilds the menu and sets each item's enabled
 * state from a SelectedFileStatus, and the menu is expected to be shown only after that call. The
 * long operations (encode or decode, copy or move to a folder, paste) pack their arguments into a
 * ParaToProgressJob and pass a job method to dlgBar. dlgBar calls that method back, and the method
 * walks the files and reports through returnType and successItems. Copy and paste share
 * fileManager.copyFiles, whose first entry is the source root and whose other entries are item
 * names. After a change, the matching display or search list is refreshed.
 */
using FormsLibrary;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace SecretDataManager{
	/// <summary>
	/// One instance serves one list view and its menu strip; the same operation code covers both
	/// the display list and the search list, told apart by listViewName.
	/// </summary>
	internal class ContextMenuList{
		/// <summary>
		/// The owning form, used for globalVars (culture text, dialogs, managers) and for
		/// fileManger, whose display and search lists are refreshed after changes.
		/// </summary>
		private SecretDataManagerForm caller;
		private ListView listView;
		/// <summary>
		/// Emptied and refilled by CreateContextMenuList on every AdjustEnableMenuList call, so
		/// items added here are not kept between openings.
		/// </summary>
		private ContextMenuStrip contextMenuStrip;

		/// <summary>
		/// Compared with HelperMethods.listViewNameForDisplay and listViewNameForSearch to choose
		/// between DefaultPath and DefaultPathSearch; any other value makes most handlers do
		/// nothing.
		/// </summary>
		private string listViewName;
		/// <summary>
		/// Set by RenameFile just before the label edit starts and read by ListNodeLabelEdit as the
		/// old file name, so the two must run in that order.
		/// </summary>
		private string originalLabel = "";

		/// <summary>
		/// Only stores references; the menu itself is not built until AdjustEnableMenuList runs.
		/// </summary>
		public ContextMenuList(SecretDataManagerForm _caller, ListView _listView, ContextMenuStrip _contextMenuStrip, string _listViewName){
			this.caller = _caller;
			this.listView = _listView;
			this.contextMenuStrip = _contextMenuStrip;
			this.listViewName = _listViewName;
		}

		/// <summary>
		/// Each item's Name is used twice: as the culture key for its text and as the key that
		/// AdjustEnableMenuList uses to find it in Items, so changing a Name here affects both.
		/// </summary>
		private void CreateContextMenuList(){
			// Clearing first keeps repeated calls from stacking duplicate items and duplicate
			// Click handlers.
			contextMenuStrip.Items.Clear();
			ToolStripMenuItem menuItem;
			ToolStripSeparator separator;
			menuItem = new ToolStripMenuItem();
			menuItem.Name = "copy";
			menuItem.Text = caller.globalVars.culture.GetCultureText(menuItem.Name);
			menuItem.Click += new EventHandler(HandlerCopyList);
			contextMenuStrip.Items.Add(menuItem);
			menuItem = new ToolStripMenuItem();
			menuItem.Name = "paste";
			menuItem.Text = caller.globalVars.culture.GetCultureText(menuItem.Name);
			menuItem.Click += new EventHandler(HandlerPasteList);
			contextMenuStrip.Items.Add(menuItem);
			separator = new ToolStripSeparator();
			contextMenuStrip.Items.Add(separator);
			menuItem = new ToolStripMenuItem();
			menuItem.Name = "copy_to_folder";
			menuItem.Text = caller.globalVars.culture.GetCultureText(menuItem.Name);
			menuItem.Click += new EventHandler(HandlerCopyToList);
			contextMenuStrip.Items.Add(menuItem);
			menuItem = new ToolStripMenuItem();
			menuItem.Name = "move_to_folder";
			menuItem.Text = caller.globalVars.culture.GetCultureText(menuItem.Name);
			menuItem.Click += new EventHandler(HandlerMoveToList);
			contextMenuStrip.Items.Add(menuItem);
			separator = new ToolStripSeparator();
			contextMenuStrip.Items.Add(separator);
			menuItem = new ToolStripMenuItem();
			menuItem.Name = "delete";
			menuItem.Text = caller.globalVars.culture.GetCultureText(menuItem.Name);
			menuItem.Click += new EventHandler(HandlerDeleteList);
			contextMenuStrip.Items.Add(menuItem);
			menuItem = new ToolStripMenuItem();
			menuItem.Name = "wipe";
			menuItem.Text = caller.globalVars.culture.GetCultureText(menuItem.Name);
			menuItem.Click += new EventHandler(HandlerWipeList);
			contextMenuStrip.Items.Add(menuItem);
			menuItem = new ToolStripMenuItem();
			menuItem.Name = "rename";
			menuItem.Text = caller.globalVars.culture.GetCultureText(menuItem.Name);
			menuItem.Click += new EventHandler(HandlerRenameList);
			contextMenuStrip.Items.Add(menuItem);
			separator = new ToolStripSeparator();
			contextMenuStrip.Items.Add(separator);
			menuItem = new ToolStripMenuItem();
			menuItem.Name = "select_all";
			menuItem.Text = caller.globalVars.culture.GetCultureText(menuItem.Name);
			menuItem.Click += new EventHandler(HandlerSelectAllList);
			contextMenuStrip.Items.Add(menuItem);
			menuItem = new ToolStripMenuItem();
			menuItem.Name = "invert_selection";
			menuItem.Text = caller.globalVars.culture.GetCultureText(menuItem.Name);
			menuItem.Click += new EventHandler(HandlerInvertSelectionList);
			contextMenuStrip.Items.Add(menuItem);
			separator = new ToolStripSeparator();
			contextMenuStrip.Items.Add(separator);
			menuItem = new ToolStripMenuItem();
			menuItem.Name = "encode";
			menuItem.Text = caller.globalVars.culture.GetCultureText(menuItem.Name);
			menuItem.Click += new EventHandler(HandlerEncodeList);
			contextMenuStrip.Items.Add(menuItem);
			menuItem = new ToolStripMenuItem();
			menuItem.Name = "encrypt_to";
			menuItem.Text = caller.globalVars.culture.GetCultureText(menuItem.Name);
			menuItem.Click += new EventHandler(HandlerEncryptToList);
			contextMenuStrip.Items.Add(menuItem);
			menuItem = new ToolStripMenuItem();
			menuItem.Name = "decode";
			menuItem.Text = caller.globalVars.culture.GetCultureText(menuItem.Name);
			menuItem.Click += new EventHandler(HandlerDecodeList);
			contextMenuStrip.Items.Add(menuItem);
			menuItem = new ToolStripMenuItem();
			menuItem.Name = "open";
			menuItem.Text = caller.globalVars.culture.GetCultureText(menuItem.Name);
			menuItem.Click += new EventHandler(HandlerOpenList);
			contextMenuStrip.Items.Add(menuItem);
			separator = new ToolStripSeparator();
			contextMenuStrip.Items.Add(separator);

			// The hide items appear only when the current user's settings have the value "1", so
			// they can be missing and AdjustEnableMenuList has to check for them before using
			// them.
			bool hasHidden = false;
			if(caller.globalVars.userManager.GetCurrentValue("hide_name").Equals("1")){
				menuItem = new ToolStripMenuItem();
				menuItem.Name = "hide_name";
				menuItem.Text = caller.globalVars.culture.GetCultureText(menuItem.Name);
				menuItem.Click += new EventHandler(HandlerHideNameList);
				contextMenuStrip.Items.Add(menuItem);
				hasHidden = true;
			}

			if(caller.globalVars.userManager.GetCurrentValue("hide_in_file").Equals("1")){
				menuItem = new ToolStripMenuItem();
				menuItem.Name = "hide_in_file";
				menuItem.Text = caller.globalVars.culture.GetCultureText(menuItem.Name);
				menuItem.Click += new EventHandler(HandlerHideInFileList);
				contextMenuStrip.Items.Add(menuItem);
				hasHidden = true;
			}

			// Adds the trailing separator only if at least one hide item was added, so two
			// separators never sit next to each other before "properties".
			if(hasHidden){
				separator = new ToolStripSeparator();
				contextMenuStrip.Items.Add(separator);
			}

			menuItem = new ToolStripMenuItem();
			menuItem.Name = "properties";
			menuItem.Text = caller.globalVars.culture.GetCultureText(menuItem.Name);
			menuItem.Click += new EventHandler(HandlerPropertiesList);
			contextMenuStrip.Items.Add(menuItem);
		}

		public void AdjustEnableMenuList(SelectedFileStatus sfs){ //adjust context menu status to deal with encode, decode, delete, rename
			// Rebuilding on each call picks up the current user's hide settings before the enabled
			// states below are set.
			this.CreateContextMenuList();
			// Encode needs both a current user and a selection that allows encoding; with no
			// current user it is disabled whatever sfs says.
			contextMenuStrip.Items["encode"].Enabled = caller.globalVars.userManager.hasCurrentUser()? sfs.Encode : false;
			// Only in edition "4" does encrypt_to follow encode's state; in other editions its
			// Enabled value is left as it was when the item was created.
			if(HelperMethods.edition.Equals("4")){
				contextMenuStrip.Items["encrypt_to"].Enabled = contextMenuStrip.Items["encode"].Enabled;
			}
			contextMenuStrip.Items["decode"].Enabled = sfs.Decode;
			// Open needs a selection that is decodable and also satisfies the Rename flag, the
			// same flag that properties and rename use.
			contextMenuStrip.Items["open"].Enabled = sfs.Decode && sfs.Rename;
			contextMenuStrip.Items["delete"].Enabled = sfs.DeleteCopyMove;
			contextMenuStrip.Items["wipe"].Enabled = sfs.DeleteCopyMove;
			contextMenuStrip.Items["rename"].Enabled = sfs.Rename;
			contextMenuStrip.Items["copy"].Enabled = sfs.DeleteCopyMove;
			contextMenuStrip.Items["copy_to_folder"].Enabled = sfs.DeleteCopyMove;
			contextMenuStrip.Items["move_to_folder"].Enabled = sfs.DeleteCopyMove;
			if(contextMenuStrip.Items.ContainsKey("hide_name")){
				// Hiding a name is blocked for items inside the file safe, even when delete, copy
				// and move are allowed.
				contextMenuStrip.Items["hide_name"].Enabled = sfs.DeleteCopyMove && !sfs.IsInFileSafe;
			}
			if(contextMenuStrip.Items.ContainsKey("hide_in_file")){
				contextMenuStrip.Items["hide_in_file"].Enabled = sfs.Rename && !sfs.IsInFileSafe;
			}
			contextMenuStrip.Items["properties"].Enabled = sfs.Rename;
			// Paste depends only on whether a copy is pending in the shared copyFiles list, not on
			// the current selection.
			if(caller.globalVars.fileManager.copyFiles.Count == 0){ //paste
				contextMenuStrip.Items["paste"].Enabled = false;
			}else{
				contextMenuStrip.Items["paste"].Enabled = true;
			}
		}

		/// <summary>
		/// Returns false when the resolved root folder is gone; in that case it shows a stop
		/// message naming the root and empties the list view, so callers must return at once.
		/// </summary>
		private bool CheckRootExist(string root, string subTitle){
			if(!Directory.Exists(caller.globalVars.iou.GetRootDir(root).FullName)){
				string msg = caller.globalVars.culture.GetCultureText("folder_do_not_exist") + "\r\n\r\n" + root;
				// Callers here pass an empty subTitle, so the generic folder-error title is used.
				if(string.IsNullOrEmpty(subTitle)){
					subTitle = caller.globalVars.culture.GetCultureText("folder_error_title");
				}
				caller.globalVars.dlgMsg.ShowMsg(caller.globalVars.culture.GetCultureText("secret_data_manager"), subTitle, msg, "stop");
				listView.Items.Clear();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Same shape as the handlers below: the display list works under DefaultPath, the search
		/// list under DefaultPathSearch, and an unknown listViewName does nothing.
		/// </summary>
		private void HandlerEncodeList(Object sender, EventArgs e){
			if(listViewName.Equals(HelperMethods.listViewNameForDisplay)){
				this.EncodeFiles(caller.globalVars.userManager.DefaultPath);
			}else if(listViewName.Equals(HelperMethods.listViewNameForSearch)){
				this.EncodeFiles(caller.globalVars.userManager.DefaultPathSearch);
			}else{
				//do nothing
			}
		}

		private void HandlerEncryptToList(Object sender, EventArgs e){
			if(listViewName.Equals(HelperMethods.listViewNameForDisplay)){
				this.EncryptToFiles(caller.globalVars.userManager.DefaultPath);
			}else if(listViewName.Equals(HelperMethods.listViewNameForSearch)){
				this.EncryptToFiles(caller.globalVars.userManager.DefaultPathSearch);
			}else{
				//do nothing
			}
		}

		private void HandlerDecodeList(Object sender, EventArgs e){
			if(listViewName.Equals(HelperMethods.listViewNameForDisplay)){
				this.DecodeFiles(caller.globalVars.userManager.DefaultPath);
			}else if(listViewName.Equals(HelperMethods.listViewNameForSearch)){
				this.DecodeFiles(caller.globalVars.userManager.DefaultPathSearch);
			}else{
				//do nothing
			}
		}

		private void HandlerDeleteList(Object sender, EventArgs e){
			if(listViewName.Equals(HelperMethods.listViewNameForDisplay)){
				this.DeleteFiles(caller.globalVars.userManager.DefaultPath);
			}else if(listViewName.Equals(HelperMethods.listViewNameForSearch)){
				this.DeleteFiles(caller.globalVars.userManager.DefaultPathSearch);
			}else{
				//do nothing
			}
		}

		private void HandlerRenameList(Object sender, EventArgs e){
			if(listViewName.Equals(HelperMethods.listViewNameForDisplay)){
				this.RenameFile(caller.globalVars.userManager.DefaultPath);
			}else if(listViewName.Equals(HelperMethods.listViewNameForSearch)){
				this.RenameFile(caller.globalVars.userManager.DefaultPathSearch);
			}else{
				//do nothing
			}
		}

		private void HandlerCopyList(Object sender, EventArgs e){
			if(listViewName.Equals(HelperMethods.listViewNameForDisplay)){
				this.CopyFiles(caller.globalVars.userManager.DefaultPath);
			}else if(listViewName.Equals(HelperMethods.listViewNameForSearch)){
				this.CopyFiles(caller.globalVars.userManager.DefaultPathSearch);
			}else{
				//do nothing
			}
		}

		/// <summary>
		/// Unlike the other handlers, this one passes the resolved FullName of the root rather than
		/// the raw root string.
		/// </summary>
		private void HandlerPasteList(Object sender, EventArgs e){
			if(listViewName.Equals(HelperMethods.listViewNameForDisplay)){
				this.PasteFiles(caller.globalVars.iou.GetRootDir(caller.globalVars.userManager.DefaultPath).FullName);
			}else if(listViewName.Equals(HelperMethods.listViewNameForSearch)){
				this.PasteFiles(caller.globalVars.iou.GetRootDir(caller.globalVars.userManager.DefaultPathSearch).FullName);
			}else{
				//do nothing
			}
		}

		private void HandlerCopyToList(Object sender, EventArgs e){
			if(listViewName.Equals(HelperMethods.listViewNameForDisplay)){
				this.CopyMoveToFolder(caller.globalVars.userManager.DefaultPath, "copy");
			}else if(listViewName.Equals(HelperMethods.listViewNameForSearch)){
				this.CopyMoveToFolder(caller.globalVars.userManager.DefaultPathSearch, "copy");
			}else{
				//do nothing
			}
		}

		private void HandlerMoveToList(Object sender, EventArgs e){
			if(listViewName.Equals(HelperMethods.listViewNameForDisplay)){
				this.CopyMoveToFolder(caller.globalVars.userManager.DefaultPath, "move");
			}else if(listViewName.Equals(HelperMethods.listViewNameForSearch)){
				this.CopyMoveToFolder(caller.globalVars.userManager.DefaultPathSearch, "move");
			}else{
				//do nothing
			}
		}

		private void HandlerWipeList(Object sender, EventArgs e){
			if(listViewName.Equals(HelperMethods.listViewNameForDisplay)){
				this.WipeFiles(caller.globalVars.userManager.DefaultPath);
			}else if(listViewName.Equals(HelperMethods.listViewNameForSearch)){
				this.WipeFiles(caller.globalVars.userManager.DefaultPathSearch);
			}else{
				//do nothing
			}
		}

		private void HandlerOpenList(Object sender, EventArgs e){
			if(listViewName.Equals(HelperMethods.listViewNameForDisplay)){
				this.OpenFile(caller.globalVars.userManager.DefaultPath);
			}else if(listViewName.Equals(HelperMethods.listViewNameForSearch)){
				this.OpenFile(caller.globalVars.userManager.DefaultPathSearch);
			}else{
				//do nothing
			}
		}

		private void HandlerHideNameList(Object sender, EventArgs e){
			if(listViewName.Equals(HelperMethods.listViewNameForDisplay)){
				this.HideNameFiles(caller.globalVars.userManager.DefaultPath);
			}else if(listViewName.Equals(HelperMethods.listViewNameForSearch)){
				this.HideNameFiles(caller.globalVars.userManager.DefaultPathSearch);
			}else{
				//do nothing
			}
		}

		private void HandlerHideInFileList(Object sender, EventArgs e){
			// Uses only the first selected item; the menu enables this entry only when sfs.Rename
			// allows it.
			string filePath = listView.SelectedItems[0].Text;
			// Starts from DefaultPath so that root still has a value if listViewName matches
			// neither known list.
			string root = caller.globalVars.userManager.DefaultPath;
			if(listViewName.Equals(HelperMethods.listViewNameForDisplay)){
				root = caller.globalVars.userManager.DefaultPath;
			}else if(listViewName.Equals(HelperMethods.listViewNameForSearch)){
				root = caller.globalVars.userManager.DefaultPathSearch;
			}else{
				//do nothing
			}
			string srcPath = caller.globalVars.iou.GetRootDir(root).FullName + filePath;
			FileInfo fi = caller.globalVars.iou.GetFileInfo(srcPath);
			// Refuses a source that no longer exists, is read-only, or is already a host file, and
			// shows one shared warning for all three cases.
			if(!fi.Exists || (fi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly || HideInFileHelper.IsHostFile(fi.FullName)){
				caller.globalVars.dlgMsg.ShowMsg(caller.globalVars.culture.GetCultureText("secret_data_manager"), caller.globalVars.culture.GetCultureText("hide_file_title"), caller.globalVars.culture.GetCultureText("select_hidden_file_error"), "warning");
				return;
			}
			// The target picker opens in mode 5 and always starts from DefaultPath, even when the
			// item came from the search list.
			DlgFolder dlgFolder = new DlgFolder(caller, 5, caller.globalVars.userManager.DefaultPath);
			dlgFolder.ShowDialog();
			if(dlgFolder.result[0] != null && dlgFolder.result[0].Equals("ok") && !string.IsNullOrEmpty(dlgFolder.result[1])){
				string targetFilePath = caller.globalVars.iou.TransToPureFilePath(dlgFolder.result[1]);

				HideInFileHelper hifHelper = new HideInFileHelper(caller.globalVars);
				string msg = hifHelper.HideOneFileToHost(srcPath, targetFilePath);
				// An empty message means HideOneFileToHost succeeded; any text is treated as
				// failure, and in that case nothing is recorded or refreshed.
				if(string.IsNullOrEmpty(msg)){
					DateTime dtNow = DateTime.Now;
					// Records the host file with the same timestamp for both date fields,
					// formatted as "yyyy-MM-dd HH:mm:ss".
					caller.globalVars.userManager.AddAndUpdateOneHostFileNoUI(targetFilePath, dtNow.ToString("yyyy-MM-dd HH:mm:ss"), dtNow.ToString("yyyy-MM-dd HH:mm:ss"));
					if(listViewName.Equals(HelperMethods.listViewNameForDisplay)){
						caller.fileManger.displayFileList.RefreshContentList(null);
					}else if(listViewName.Equals(HelperMethods.listViewNameForSearch)){
						caller.fileManger.searchFiles.RefreshContentList(null);
					}else{
						//do nothing
					}
				}
			}
		}

		private void HandlerSelectAllList(Object sender, EventArgs e){
			this.SelectAllItems(null);
		}

		private void HandlerInvertSelectionList(Object sender, EventArgs e){
			this.InvertSelection(null);
		}

		private void HandlerPropertiesList(Object sender, EventArgs e){
			if(listViewName.Equals(HelperMethods.listViewNameForDisplay)){
				this.ShowProperties(caller.globalVars.userManager.DefaultPath);
			}else if(listViewName.Equals(HelperMethods.listViewNameForSearch)){
				this.ShowProperties(caller.globalVars.userManager.DefaultPathSearch);
			}else{
				//do nothing
			}
		}

		/// <summary>
		/// Selects each listed name again after a refresh by matching item text exactly; names no
		/// longer present are skipped, and items that are already selected stay selected.
		/// </summary>
		public void ResetSelectedFiles(string[] selectedFiles){
			if(selectedFiles == null){
				return;
			}
			for(int i = 0; i < selectedFiles.Length; i++){
				for(int j = 0; j < listView.Items.Count; j++){
					if(listView.Items[j].Text.Equals(selectedFiles[i])){
						// break stops at the first matching item, so if two items had the same
						// text only the first would be selected.
						listView.Items[j].Selected = true;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Starts in-place editing of the first selected item; the file itself is renamed later in
		/// ListNodeLabelEdit when the edit ends. The root argument is not read here.
		/// </summary>
		public void RenameFile(string root){
            originalLabel = listView.SelectedItems[0].Text;
            // LabelEdit is turned on only for this edit and turned off again at the start of
            // ListNodeLabelEdit, so clicking items does not normally start an edit.
            listView.LabelEdit = true;
            listView.SelectedItems[0].BeginEdit();
        }

		public void ShowProperties(string root){
			string filePath = caller.globalVars.iou.GetRootDir(root).FullName + listView.SelectedItems[0].Text;
			// Opens the properties dialog modally for the first selected item, in SDMANAGER mode.
			DlgProperties dlg = new DlgProperties(caller, caller.globalVars.iou.GetFileInfo(filePath).FullName, ApplicationFlag.SDMANAGER);
			dlg.ShowDialog();
		}

		public void OpenFile(string root){
			string filePath = caller.globalVars.iou.GetRootDir(root).FullName + listView.SelectedItems[0].Text;
			// A file that vanished since the list was drawn is ignored without any message.
			if(!File.Exists(filePath)){
				return;
			}
			string absPath = caller.globalVars.iou.TransToAbsFilePath(filePath);
			// If the opened-files lock can't be taken, the open is dropped silently; once it is
			// taken, the finally releases it on every path, including the not-logged-in one.
			if(!caller.globalVars.fileManager.LockOpenedFiles(1000)){
				return;
			}
			try{
				string error = "";
				if(!caller.globalVars.userManager.beLogined){
					caller.globalVars.dlgMsg.ShowMsg(caller.globalVars.culture.GetCultureText("secret_data_manager"), caller.globalVars.culture.GetCultureText("user_do_not_login"), caller.globalVars.culture.GetCultureText("user_do_not_login_open"), "info");
				}else{
					XmlDocument xmldoc = caller.globalVars.iou.ReadSDMHeaderGeneric(filePath);
					error = caller.globalVars.fileManager.AddOpenedFileByProperty(absPath, xmldoc, true, true, false);
					// Errors come back as "title|message" and are split at the first '|'; an error
					// string without '|' is not shown to the user.
					if(!string.IsNullOrEmpty(error) && error.IndexOf('|') >= 0){
						string[] titleAndMessage = error.Split('|');
						caller.globalVars.dlgMsg.ShowMsg(caller.globalVars.culture.GetCultureText("secret_data_manager"), titleAndMessage[0], titleAndMessage[1], "warning");
					}
				}
			}finally{
				caller.globalVars.fileManager.UnLockOpenedFiles();
			}
		}

		public void MouseDoubleClick(string root){
			//double click to overview or preview
			string filePath = caller.globalVars.iou.GetRootDir(root).FullName + listView.SelectedItems[0].Text;
			//open sdm files
			if(filePath.EndsWith(HelperMethods.FILETYPE)){
				// Reads the status from the last column of the row; the "ED:DECODE;" marker
				// decides whether properties open, and other files of this type do nothing on
				// double-click.
				string statusText = listView.SelectedItems[0].SubItems[listView.Columns.Count - 1].Text;
				if(statusText.IndexOf("ED:DECODE;") > -1){ //already encoded
					this.ShowProperties(root);
				}else{
					//do nothing
				}
			}else{
				//open contents with appropriate applications
				caller.globalVars.fileManager.RunProcess(filePath);
			}
		}

		/// <summary>
		/// Handles the end of an edit started by RenameFile. It checks the new name against several
		/// rules and, if all pass, moves the file on disk; every rejection sets CancelEdit so the
		/// list keeps originalLabel.
		/// </summary>
		public void ListNodeLabelEdit(LabelEditEventArgs args){
            listView.LabelEdit = false;
			string label = args.Label;
			// A null Label means the edit was cancelled, and an unchanged label needs no rename,
			// so both leave the file untouched.
			if(label == null || originalLabel.Equals(label)){
				return;
			}
			//empty label and illegal name
			//too long name is not required to check here
			if(label.IndexOfAny(Path.GetInvalidFileNameChars()) > -1){
				caller.globalVars.dlgMsg.ShowMsg(caller.globalVars.culture.GetCultureText("secret_data_manager"), caller.globalVars.culture.GetCultureText("rename_error_title_file"), caller.globalVars.culture.GetCultureText("rename_invalid_error"), "warning");
				args.CancelEdit = true;
				listView.SelectedItems.Clear();
				return;
			}
			// A name may not gain or lose the HelperMethods.FILETYPE ending. For example, renaming
			// "a" + FILETYPE to "a.txt", or "a.txt" to "a" + FILETYPE, is rejected.
			if((label.EndsWith(HelperMethods.FILETYPE) && !originalLabel.EndsWith(HelperMethods.FILETYPE)) || (!label.EndsWith(HelperMethods.FILETYPE) && originalLabel.EndsWith(HelperMethods.FILETYPE))){
				caller.globalVars.dlgMsg.ShowMsg(caller.globalVars.culture.GetCultureText("secret_data_manager"), caller.globalVars.culture.GetCultureText("rename_error_title_file"), caller.globalVars.culture.GetCultureText("cannot_rename_plsdm_error"), "warning");
				args.CancelEdit = true;
				listView.SelectedItems.Clear();
				return;
			}
			//duplicated name
			for(int i = 0; i < listView.Items.Count; i++){
				// The edited row itself is skipped by its index args.Item; the comparison is exact
				// and case-sensitive, so a name differing only in letter case passes this check.
				if(listView.Items[i].Text.Equals(label) && i != args.Item){
					caller.globalVars.dlgMsg.ShowMsg(caller.globalVars.culture.GetCultureText("secret_data_manager"), caller.globalVars.culture.GetCultureText("rename_error_title_file"), caller.globalVars.culture.GetCultureText("rename_duplicated_error"), "warning");
					args.CancelEdit = true;
					listView.SelectedItems.Clear();
					return;
				}
			}
			string root = "";
			if(listViewName.Equals(HelperMethods.listViewNameForDisplay)){
				root = caller.globalVars.userManager.DefaultPath;
			}else if(listViewName.Equals(HelperMethods.listViewNameForSearch)){
				root = caller.globalVars.userManager.DefaultPathSearch;
			}else{
				//do nothing
			}
			string prename = caller.globalVars.iou.GetRootDir(root).FullName + originalLabel;
			string postname = caller.globalVars.iou.GetRootDir(root).FullName + label;
			try{
				// The safe's own record is renamed only after File.Move succeeds, and the safe
				// check uses the directory of the old path.
				File.Move(prename, postname);
				if(caller.globalVars.fileSafeManager.IsInFileSafe(Path.GetDirectoryName(prename))){
					caller.globalVars.fileSafeManager.RenameFilesInSafe(prename, postname);
				}
			}catch{
				caller.globalVars.dlgMsg.ShowMsg(caller.globalVars.culture.GetCultureText("secret_data_manager"), caller.globalVars.culture.GetCultureText("rename_error_title_file"), caller.globalVars.culture.GetCultureText("rename_error"), "warning");
				args.CancelEdit = true;
			}
		}

		/// <summary>
		/// Asks for confirmation, deletes each selected file, removes its archived copy when the
		/// root is in the file safe, reports the failures, and then refreshes the list.
		/// </summary>
		public void DeleteFiles(string root){
			if(!this.CheckRootExist(root, "")){
				return;
			}
			string rootFullName = caller.globalVars.iou.GetRootDir(root).FullName;
            caller.globalVars.dlgMsgList.CleanListItems();
			// Paths are collected before the confirmation dialog, so the files deleted are the
			// ones that were selected when the command started.
			string[] srcFilePath = new string[listView.SelectedItems.Count];
            for(int i = 0; i < listView.SelectedItems.Count; i++){
                srcFilePath[i] = rootFullName + listView.SelectedItems[i].Text;
                // The confirmation list shows root + "\" + name, while failures are listed further
                // down as absolute paths from TransToAbsFilePath.
                caller.globalVars.dlgMsgList.AddItemToList(root + "\\" + listView.SelectedItems[i].Text, "file");
            }
            string[] result = caller.globalVars.dlgMsgList.ShowMsgList(caller.globalVars.culture.GetCultureText("secret_data_manager"), caller.globalVars.culture.GetCultureText("promote_before_delete_title_file"), caller.globalVars.culture.GetCultureText("promote_before_delete"), null, "ask");
            if(result[0] == null || !result[0].Equals("ok")){
				return;
			}
			bool allDeleted = true;
			caller.globalVars.dlgMsgList.CleanListItems();
			bool beInSafe = caller.globalVars.fileSafeManager.IsInFileSafe(root);
			for (int i = 0; i < srcFilePath.Length; i++){
				// A file already gone at this point is skipped and is not reported as a failure.
				if(File.Exists(srcFilePath[i])){
					try{
					    File.Delete(srcFilePath[i]);
						if(beInSafe){
							// Sits inside the same try as the delete, so the archived copy is
							// removed only after File.Delete succeeds; if this call throws, the
							// file is counted as failed even though it was deleted.
							caller.globalVars.fileSafeManager.DeleteEncryptedArchivedFile(srcFilePath[i]);
						}
					}catch{
						caller.globalVars.dlgMsgList.AddItemToList(caller.globalVars.iou.TransToAbsFilePath(srcFilePath[i]), "file");
						allDeleted = false;
					}
				}
			}
			if(!allDeleted){
				caller.globalVars.dlgMsgList.ShowMsgList(caller.globalVars.culture.GetCultureText("secret_data_manager"),caller.globalVars.culture.GetCultureText("delete_error_title_file"), caller.globalVars.culture.GetCultureText("delete_error"), null, "warning");
			}
			if(listViewName.Equals(HelperMethods.listViewNameForDisplay)){
				caller.fileManger.displayFileList.RefreshContentList(null);
			}else if(listViewName.Equals(HelperMethods.listViewNameForSearch)){
				caller.fileManger.searchFiles.RefreshContentList(null);
			}else{
				//do nothing
			}
		}

		/// <summary>
		/// Follows the same confirm, process, report and refresh steps as DeleteFiles, but
		/// overwrites files through WipeOutHelper and refuses read-only files instead of trying
		/// them.
		/// </summary>
		public void WipeFiles(string root){
			if(!this.CheckRootExist(root, "")){
				return;
			}
			string rootFullName = caller.globalVars.iou.GetRootDir(root).FullName;
            caller.globalVars.dlgMsgList.CleanListItems();
			string[] srcFilePath = new string[listView.SelectedItems.Count];
            for(int i = 0; i < listView.SelectedItems.Count; i++){
                srcFilePath[i] = rootFullName + listView.SelectedItems[i].Text;
                caller.globalVars.dlgMsgList.AddItemToList(root + "\\" + listView.SelectedItems[i].Text, "file");
            }
            string[] result = caller.globalVars.dlgMsgList.ShowMsgList(caller.globalVars.culture.GetCultureText("secret_data_manager"), caller.globalVars.culture.GetCultureText("promote_before_wipe_title_file"), caller.globalVars.culture.GetCultureText("promote_before_wipe"), null, "ask");
            if(result[0] == null || !result[0].Equals("ok")){
				return;
			}
			bool rightDelete = true;
			bool beInSafe = caller.globalVars.fileSafeManager.IsInFileSafe(root);
			caller.globalVars.dlgMsgList.CleanListItems();
			for (int i = 0; i < srcFilePath.Length; i++){
				if(File.Exists(srcFilePath[i])){
					// Read-only files are listed as failures without any wipe attempt.
					if((File.GetAttributes(srcFilePath[i]) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly){
						caller.globalVars.dlgMsgList.AddItemToList(caller.globalVars.iou.TransToAbsFilePath(srcFilePath[i]), "file");
                        rightDelete = false;
					}else{
						// A WipeOutHelper is created for each file and given the resolved local
						// application data folder.
						string envWindowsLocalAppdir = caller.globalVars.iou.GetRootDir(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)).FullName;
						WipeOutHelper wo = new WipeOutHelper(envWindowsLocalAppdir);
						if(!wo.WipeFile(srcFilePath[i])){
							caller.globalVars.dlgMsgList.AddItemToList(caller.globalVars.iou.TransToAbsFilePath(srcFilePath[i]), "file");
							rightDelete = false;
						}
						//double check
						FileInfo fi = new FileInfo(srcFilePath[i]);
						if(fi.Exists){
							caller.globalVars.dlgMsgList.AddItemToList(caller.globalVars.iou.TransToAbsFilePath(srcFilePath[i]), "file");
							rightDelete = false;
						}else{
							// The safe's archived copy is dropped only once the file is confirmed
							// gone.
							if(beInSafe){
								caller.globalVars.fileSafeManager.DeleteEncryptedArchivedFile(srcFilePath[i]);
							}
						}
					}
				}
			}
			if(!rightDelete){
				caller.globalVars.dlgMsgList.ShowMsgList(caller.globalVars.culture.GetCultureText("secret_data_manager"), caller.globalVars.culture.GetCultureText("wipe_error_title_file"), caller.globalVars.culture.GetCultureText("wipe_error"), null, "warning");
			}
			if(listViewName.Equals(HelperMethods.listViewNameForDisplay)){
				caller.fileManger.displayFileList.RefreshContentList(null);
			}else if(listViewName.Equals(HelperMethods.listViewNameForSearch)){
				caller.fileManger.searchFiles.RefreshContentList(null);
			}else{
				//do nothing
			}
		}

		/// <summary>
		/// Confirms and then hands the selected names, relative to root, to HideNameHelper in one
		/// batch; any results or errors are left to that helper.
		/// </summary>
		public void HideNameFiles(string root){
			if(!this.CheckRootExist(root, "")){
				return;
			}
			caller.globalVars.dlgMsgList.CleanListItems();
			List<string> fileNames = new List<string>();
			for(int i = 0; i < listView.SelectedItems.Count; i++){
				fileNames.Add(listView.SelectedItems[i].Text);
				caller.globalVars.dlgMsgList.AddItemToList(root + "\\" + listView.SelectedItems[i].Text, "file");
			}
			string[] result = caller.globalVars.dlgMsgList.ShowMsgList(caller.globalVars.culture.GetCultureText("secret_data_manager"), caller.globalVars.culture.GetCultureText("hide_file_name"), caller.globalVars.culture.GetCultureText("promote_before_hide_folder_name"), null, "ask");
			if(result[0] == null || !result[0].Equals("ok")){
				return;
			}
			HideNameHelper hnHelper = new HideNameHelper(caller.globalVars, root, fileNames);
			hnHelper.HideNameObj();
			if(listViewName.Equals(HelperMethods.listViewNameForDisplay)){
				caller.fileManger.displayFileList.RefreshContentList(null);
			}else if(listViewName.Equals(HelperMethods.listViewNameForSearch)){
				caller.fileManger.searchFiles.RefreshContentList(null);
			}else{
				//do nothing
			}
		}

		public void EncryptToFiles(string root){
			// myComrades is cleared before the dialog, so cancelling leaves it empty instead of
			// holding an earlier choice.
			caller.globalVars.comradesManager.myComrades = "";
			DlgEncryptTo dlg = new DlgEncryptTo(caller.globalVars);
			// A null or empty result from the dialog means no recipients were chosen, and nothing
			// is encoded.
			string ret = dlg.ShowToResult();
			if(string.IsNullOrEmpty(ret)){
				return;
			}else{
				caller.globalVars.comradesManager.myComrades = ret;
				this.EncodeDecodeFiles(root, "encode");
			}
		}

		public void EncodeFiles(string root){
			// Cleared so that a recipient list set by an earlier EncryptToFiles is no longer set
			// when this plain encode runs.
			caller.globalVars.comradesManager.myComrades = "";
			this.EncodeDecodeFiles(root, "encode");
		}

		public void DecodeFiles(string root){
			// Decoding requires a logged-in user; encoding is instead gated by hasCurrentUser when
			// the menu is enabled.
			if(!caller.globalVars.userManager.beLogined){
                caller.globalVars.dlgMsg.ShowMsg(caller.globalVars.culture.GetCultureText("secret_data_manager"), caller.globalVars.culture.GetCultureText("user_do_not_login"), caller.globalVars.culture.GetCultureText("user_do_not_login_decode"), "info");
                return;
            }
			this.EncodeDecodeFiles(root, "decode");
		}

		/// <summary>
		/// Shared driver for encode and decode. It chooses the wait label and the speed weight,
		/// asks for an output folder when decoding inside the file safe, builds absolute paths, and
		/// then runs EncodeDecodeJob with or without a progress bar.
		/// </summary>
		private void EncodeDecodeFiles(string root, string ty){
			if(!this.CheckRootExist(root, "")){
				return;
			}
			bool beInSafe = caller.globalVars.fileSafeManager.IsInFileSafe(root);
			string tmpDir = "";
			string lblStr = "";
			// Weight passed to GetTaskStyleByFile: 1.2 for encode and 1.5 for decode; any other ty
			// returns before it is used.
			float speedVar = 1;
			if(ty.Equals("encode")){
				//create archive folder and encrypt
				lblStr = "encode_please_wait";
				speedVar = 1.2f;
			}else if(ty.Equals("decode")){
				//dlg select directory
				lblStr = "decode_please_wait";
				speedVar = 1.5f;
				// Only decoding inside the file safe asks for a target folder (DlgFolder mode 11);
				// otherwise tmpDir stays "".
				if(beInSafe){
					DlgFolder dlgFolder = new DlgFolder(caller, 11, root);
					dlgFolder.ShowDialog();
					if(dlgFolder.result[0] != null && dlgFolder.result[0].Equals("ok")){
						if(string.IsNullOrEmpty(dlgFolder.result[1])){
							caller.globalVars.dlgMsg.ShowMsg(caller.globalVars.culture.GetCultureText("secret_data_manager"), caller.globalVars.culture.GetCultureText("folder_select_error"), caller.globalVars.culture.GetCultureText("folder_is_not_available"), "warning");
							return;
						}
						// An output folder is picked only when the dialog returns "ok" with a
						// non-empty path; every other result ends the operation with nothing done.
						tmpDir = caller.globalVars.iou.GetRootDir(dlgFolder.result[1]).FullName;
					}else{
						return;
					}
				}
			}else{
				return;
			}

			//save paras in LinkList
			List<string> pList = new List<string>();
			pList.Add(root);
			for(int i = 0; i < listView.SelectedItems.Count; i++){
				pList.Add(listView.SelectedItems[i].Text);
			}
			// pList holds the root followed by the selected names, so it has one more entry than
			// there are files. For example, a root plus 3 selected items gives pList.Count 4 and
			// an array of 3 paths.
			string[] fileNeedProcess = new string[pList.Count - 1];
			string rootFullName = pList[0];
			for(int i = 1; i < pList.Count; i++){
				fileNeedProcess[i - 1] = caller.globalVars.iou.GetRootDir(rootFullName).FullName + pList[i];
			}
			
			//get task style
			int taskStyle = caller.globalVars.dlgBar.GetTaskStyleByFile(fileNeedProcess, speedVar);
			//call ProgressBar
			ProgressJob pj = new ProgressJob(this.EncodeDecodeJob);
			// The dictionary keys set up here (0 paths, 1 job, 2 tmpDir, 3 in-safe flag) must
			// match the keys EncodeDecodeJob reads back.
			ParaToProgressJob ptpj = GetParaToProgressJobForEncodeDecode(fileNeedProcess, ty, tmpDir, beInSafe);
			if(taskStyle == ProgressStyle.NO_PROGRESS){
				//without progressbar
				caller.globalVars.dlgBar.ShowNoProgress(pj, ptpj);
			}else{
				//with progressbar
				caller.globalVars.dlgBar.ShowProgress(caller.globalVars.culture.GetCultureText("secret_data_manager"), caller.globalVars.culture.GetCultureText(lblStr), taskStyle, pList.Count - 1, 0, pj, ptpj);
			}
			// The refresh runs after the dialog call, whatever its outcome, including a quit or an
			// error.
			if(listViewName.Equals(HelperMethods.listViewNameForDisplay)){
				caller.fileManger.displayFileList.RefreshContentList(null);
			}else if(listViewName.Equals(HelperMethods.listViewNameForSearch)){
				caller.fileManger.searchFiles.RefreshContentList(null);
			}else{
				//do nothing
			}
		}

		/// <summary>
		/// Called back by dlgBar. It encodes or decodes each path in turn, stops as soon as the
		/// user quits, and keeps going past failures while marking the run ERROR_ABNORMAL.
		/// </summary>
		public void EncodeDecodeJob(BatchReturnInfo brInfo){
			Dictionary<int,object> jobObj = (Dictionary<int,object>)brInfo.paraToProgressJob.basicObj; //0 -> srcPath, 1 -> jobStr, 2 -> tmpPath, 3 -> beInSafe
			string[] srcPath = (string[])jobObj[0];
			string jobStr = (string)jobObj[1];
			string tmpPath = (string)jobObj[2];
			bool beInSafe = (bool)jobObj[3];
			// 0 is the starting value; once a failure sets ERROR_ABNORMAL, a later success does
			// not reset it.
			brInfo.returnType = 0;
			caller.globalVars.dlgMsgList.CleanListItems();
			for(int i = 0; i < srcPath.Length; i++){
				if(caller.globalVars.dlgBar.GetBeQuit()){
					brInfo.returnType = ProgressStyle.QUIT_BY_USER;
					// Returning here leaves the rest of the files unprocessed, while earlier
					// successes stay in successItems.
					return;
				}else{
					string[] ret = caller.globalVars.iou.EncodeDecodeOne(srcPath[i], tmpPath, jobStr, beInSafe);
					if(ret[0].Equals("ok")){
						brInfo.successItems.Add(ret[1]);
					}else{
						caller.globalVars.dlgMsgList.AddItemToList(srcPath[i], "file");
                        brInfo.returnType = ProgressStyle.ERROR_ABNORMAL;
					}
					// The progress value is the zero-based index of the item just handled, so
					// after the last of n items it is n - 1.
					caller.globalVars.dlgBar.SetProgressValue(i);
				}
			}
		}

		/// <summary>
		/// Packs the job arguments by integer key and maps each return code to a message.
		/// ERROR_NORMAL and ERROR_ABNORMAL share the same text, and any job other than "encode" or
		/// "decode" gets the decode texts.
		/// </summary>
		private ParaToProgressJob GetParaToProgressJobForEncodeDecode(object srcPaths, object job, object tmpPath, object beInSafe){
			Dictionary<int,object> basicObjList = new Dictionary<int,object>();
			basicObjList.Add(0, srcPaths);
			basicObjList.Add(1, job);
			basicObjList.Add(2, tmpPath);
			basicObjList.Add(3, beInSafe);
			Dictionary<int,string> _mapFromResultToStr = new Dictionary<int,string>();
			string jobStr = (string)job;
			if(jobStr.Equals("encode")){
				_mapFromResultToStr.Add(ProgressStyle.QUIT_BY_USER, caller.globalVars.culture.GetCultureText("encode_quit_info"));
				_mapFromResultToStr.Add(ProgressStyle.ERROR_NORMAL, caller.globalVars.culture.GetCultureText("encode_error_info"));
				_mapFromResultToStr.Add(ProgressStyle.ERROR_ABNORMAL, caller.globalVars.culture.GetCultureText("encode_error_info"));
				return new ParaToProgressJob(basicObjList, _mapFromResultToStr, caller.globalVars.culture.GetCultureText("encode_do_not_finish"));
			}else if(jobStr.Equals("decode")){
				_mapFromResultToStr.Add(ProgressStyle.QUIT_BY_USER, caller.globalVars.culture.GetCultureText("decode_quit_info"));
				_mapFromResultToStr.Add(ProgressStyle.ERROR_NORMAL, caller.globalVars.culture.GetCultureText("decode_error_info"));
				_mapFromResultToStr.Add(ProgressStyle.ERROR_ABNORMAL, caller.globalVars.culture.GetCultureText("decode_error_info"));
				return new ParaToProgressJob(basicObjList, _mapFromResultToStr, caller.globalVars.culture.GetCultureText("decode_do_not_finish"));
			}else{
				_mapFromResultToStr.Add(ProgressStyle.QUIT_BY_USER, caller.globalVars.culture.GetCultureText("decode_quit_info"));
				_mapFromResultToStr.Add(ProgressStyle.ERROR_NORMAL, caller.globalVars.culture.GetCultureText("decode_error_info"));
				_mapFromResultToStr.Add(ProgressStyle.ERROR_ABNORMAL, caller.globalVars.culture.GetCultureText("decode_error_info"));
				return new ParaToProgressJob(basicObjList, _mapFromResultToStr, caller.globalVars.culture.GetCultureText("decode_do_not_finish"));
			}
		}

		/// <summary>
		/// Lets the user pick a destination, then copies or moves the selected files with
		/// CopyMoveToFolderJob; the refresh happens only when a folder was actually chosen.
		/// </summary>
		public void CopyMoveToFolder(string root, string ty){
			if(!this.CheckRootExist(root, "")){
				return;
			}
            string lblStr = "";
            // COPY_TO_SELECT or MOVE_TO_SELECT is passed to DlgFolder for copy or move. A move uses
            // the weight 0.01 for GetTaskStyleByFile instead of 1.
            int appType = ApplicationFlag.CHOOSE_FOLDER;
            float speedVar = 1;
            if(ty.Equals("copy")){
                lblStr = "copy_to_folder_please_wait";
                appType = ApplicationFlag.COPY_TO_SELECT;
            }else if(ty.Equals("move")){
                lblStr = "move_to_folder_please_wait";
                appType = ApplicationFlag.MOVE_TO_SELECT;
                speedVar = 0.01f;
            }else{
                // An unknown ty uses the copy wait label, keeps CHOOSE_FOLDER for the picker, and
                // later gets the copy messages, while ty itself is passed unchanged to
                // CopyMoveOne.
                lblStr = "copy_to_folder_please_wait";
            }
            //save paras in LinkList
            List<string> pList = new List<string>();
            pList.Add(root);
            for(int i = 0; i < listView.SelectedItems.Count; i++){
                pList.Add(listView.SelectedItems[i].Text);
            }
            //dlg select directory
            DlgFolder dlgFolder = new DlgFolder(caller, appType, root);
            dlgFolder.ShowDialog();
            if(dlgFolder.result[0] != null && dlgFolder.result[0].Equals("ok")){
                if(string.IsNullOrEmpty(dlgFolder.result[1])){
                    caller.globalVars.dlgMsg.ShowMsg(caller.globalVars.culture.GetCultureText("secret_data_manager"), caller.globalVars.culture.GetCultureText("folder_select_error"), caller.globalVars.culture.GetCultureText("folder_is_not_available"), "warning");
                    return;
                }
			    string[] fileNeedProcess = new string[pList.Count - 1];
			    string rootFullName = pList[0];
			    for(int i = 1; i < pList.Count; i++){
				    fileNeedProcess[i - 1] = caller.globalVars.iou.GetRootDir(rootFullName).FullName + pList[i];
			    }
			
			    int taskStyle = caller.globalVars.dlgBar.GetTaskStyleByFile(fileNeedProcess, speedVar);
			    ProgressJob pj = new ProgressJob(this.CopyMoveToFolderJob);
			    // The key order here (0 target folder, 1 paths, 2 job) differs from the
			    // encode/decode dictionary; CopyMoveToFolderJob reads these keys.
			    ParaToProgressJob ptpj = GetParaToProgressJobForCopyMove(dlgFolder.result[1], fileNeedProcess, ty);
			    if(taskStyle == ProgressStyle.NO_PROGRESS){
				    //without progressbar
				    caller.globalVars.dlgBar.ShowNoProgress(pj, ptpj);
			    }else{
				    //with progressbar
				    caller.globalVars.dlgBar.ShowProgress(caller.globalVars.culture.GetCultureText("secret_data_manager"), caller.globalVars.culture.GetCultureText(lblStr), taskStyle, pList.Count - 1, 0, pj, ptpj);
			    }
				if(listViewName.Equals(HelperMethods.listViewNameForDisplay)){
					caller.fileManger.displayFileList.RefreshContentList(null);
				}else if(listViewName.Equals(HelperMethods.listViewNameForSearch)){
					caller.fileManger.searchFiles.RefreshContentList(null);
				}else{
					//do nothing
				}
            }
		}

		//call IOUtility methord to copy or move a folder or file
        public void CopyMoveToFolderJob(BatchReturnInfo brInfo){
			Dictionary<int,object> jobObj = (Dictionary<int,object>)brInfo.paraToProgressJob.basicObj; //0 -> targetDirPath, 1 -> srcPath, 2 -> jobStr
			string jobStr = (string)jobObj[2];
			string[] srcPath = (string[])jobObj[1];
			string targetDirPath = (string)jobObj[0];
			// Same reporting rules as EncodeDecodeJob: a quit ends the loop at once, and a failure
			// sets ERROR_ABNORMAL but does not stop later items.
			brInfo.returnType = 0;
			int i = 0;
            caller.globalVars.dlgMsgList.CleanListItems();
			for(i = 0; i < srcPath.Length; i++){
				if(caller.globalVars.dlgBar.GetBeQuit()){
					brInfo.returnType = ProgressStyle.QUIT_BY_USER;
					return;
				}else{
					string[] res = caller.globalVars.iou.CopyMoveOne(jobStr, srcPath[i], targetDirPath);
					if(res[0].Equals("ok")){
						brInfo.successItems.Add(res[1]);
					}else{
						caller.globalVars.dlgMsgList.AddItemToList(srcPath[i], "file");
						brInfo.returnType = ProgressStyle.ERROR_ABNORMAL;
					}
					caller.globalVars.dlgBar.SetProgressValue(i);
				}
			}
		}

		/// <summary>
		/// Same layout as the encode/decode helper; any job other than "copy" or "move" gets the
		/// copy messages.
		/// </summary>
		private ParaToProgressJob GetParaToProgressJobForCopyMove(object targetDirPath, object srcPaths, object job){
			Dictionary<int,object> basicObjList = new Dictionary<int,object>();
			basicObjList.Add(0, targetDirPath);
			basicObjList.Add(1, srcPaths);
			basicObjList.Add(2, job);
			Dictionary<int,string> _mapFromResultToStr = new Dictionary<int,string>();
			string jobStr = (string)job;
			if(jobStr.Equals("copy")){
				_mapFromResultToStr.Add(ProgressStyle.QUIT_BY_USER, caller.globalVars.culture.GetCultureText("copy_to_folder_quit_info"));
				_mapFromResultToStr.Add(ProgressStyle.ERROR_NORMAL, caller.globalVars.culture.GetCultureText("copy_to_folder_error_info"));
				_mapFromResultToStr.Add(ProgressStyle.ERROR_ABNORMAL, caller.globalVars.culture.GetCultureText("copy_to_folder_error_info"));
				return new ParaToProgressJob(basicObjList, _mapFromResultToStr, caller.globalVars.culture.GetCultureText("copy_to_folder_do_not_finish"));
			}else if(jobStr.Equals("move")){
				_mapFromResultToStr.Add(ProgressStyle.QUIT_BY_USER, caller.globalVars.culture.GetCultureText("move_to_folder_quit_info"));
				_mapFromResultToStr.Add(ProgressStyle.ERROR_NORMAL, caller.globalVars.culture.GetCultureText("move_to_folder_error_info"));
				_mapFromResultToStr.Add(ProgressStyle.ERROR_ABNORMAL, caller.globalVars.culture.GetCultureText("move_to_folder_error_info"));
				return new ParaToProgressJob(basicObjList, _mapFromResultToStr, caller.globalVars.culture.GetCultureText("move_to_folder_do_not_finish"));
			}else{
				_mapFromResultToStr.Add(ProgressStyle.QUIT_BY_USER, caller.globalVars.culture.GetCultureText("copy_to_folder_quit_info"));
				_mapFromResultToStr.Add(ProgressStyle.ERROR_NORMAL, caller.globalVars.culture.GetCultureText("copy_to_folder_error_info"));
				_mapFromResultToStr.Add(ProgressStyle.ERROR_ABNORMAL, caller.globalVars.culture.GetCultureText("copy_to_folder_error_info"));
				return new ParaToProgressJob(basicObjList, _mapFromResultToStr, caller.globalVars.culture.GetCultureText("copy_to_folder_do_not_finish"));
			}
		}

		/// <summary>
		/// Replaces the shared clipboard: copyDirs is emptied and copyFiles is refilled with the
		/// root first and then each selected name, so an earlier file or folder copy is dropped.
		/// </summary>
		public void CopyFiles(string root){
			caller.globalVars.fileManager.copyDirs = new List<string>();
			caller.globalVars.fileManager.copyFiles = new List<string>();
			caller.globalVars.fileManager.copyFiles.Add(root);
			for(int i = 0; i < listView.SelectedItems.Count; i++){
				caller.globalVars.fileManager.copyFiles.Add(listView.SelectedItems[i].Text);
			}
			// The timestamp lets PasteFiles decide whether to ask again before pasting.
			caller.globalVars.fileManager.copyTime = DateTime.Now;
		}

		public void PasteFiles(string root) {
			if(!this.CheckRootExist(root, "")){
				return;
			}
            // copyFiles[0] is the source root recorded by CopyFiles; paste is enabled only when
            // copyFiles is non-empty, so this entry is present when the menu is used.
            string rootFullName = caller.globalVars.fileManager.copyFiles[0];
            int i;
            //make sure the copied file is still there
            if(DateTime.Now.AddSeconds(-7).CompareTo(caller.globalVars.fileManager.copyTime) > 0){
                caller.globalVars.dlgMsgList.CleanListItems();
                for(i = 1; i < caller.globalVars.fileManager.copyFiles.Count; i++){
                    caller.globalVars.dlgMsgList.AddItemToList(rootFullName + "\\" + caller.globalVars.fileManager.copyFiles[i], "file");
                }
                string[] result = caller.globalVars.dlgMsgList.ShowMsgList(caller.globalVars.culture.GetCultureText("secret_data_manager"), caller.globalVars.culture.GetCultureText("promote_before_paste_title_file"), caller.globalVars.culture.GetCultureText("promote_before_paste"), null, "ask");
                if(result[0] == null || !result[0].Equals("ok")){
				    return;
			    }
            }
			// One path per copied name, skipping the root entry at index 0.
			string[] fileNeedProcess = new string[caller.globalVars.fileManager.copyFiles.Count - 1];
            for(i = 1; i < caller.globalVars.fileManager.copyFiles.Count; i++){
                fileNeedProcess[i - 1] = caller.globalVars.iou.GetRootDir(rootFullName).FullName + caller.globalVars.fileManager.copyFiles[i];
			}
			
			int taskStyle = caller.globalVars.dlgBar.GetTaskStyleByFile(fileNeedProcess, 1);
			ProgressJob pj = new ProgressJob(this.PasteFileJob);
			// Only the target root string is passed as basicObj; PasteFileJob reads the source
			// list straight from copyFiles.
			ParaToProgressJob ptpj = GetParaToProgressJobForPaste(root);
			if(taskStyle == ProgressStyle.NO_PROGRESS){
				//without progressbar
                fileNeedProcess = caller.globalVars.dlgBar.ShowNoProgress(pj, ptpj);
			}else{
				//with progressbar
			    fileNeedProcess = caller.globalVars.dlgBar.ShowProgress(caller.globalVars.culture.GetCultureText("secret_data_manager"), caller.globalVars.culture.GetCultureText("paste_please_wait"), taskStyle, caller.globalVars.fileManager.copyFiles.Count - 1, 0, pj, ptpj);
			}
			if(listViewName.Equals(HelperMethods.listViewNameForDisplay)){
				caller.fileManger.displayFileList.RefreshContentList(fileNeedProcess);
			}else if(listViewName.Equals(HelperMethods.listViewNameForSearch)){
				caller.fileManger.searchFiles.RefreshContentList(fileNeedProcess);
			}else{
				//do nothing
			}
		}

		/// <summary>
		/// Copies each name in copyFiles from the recorded source root into targetDir, using the
		/// file-safe copy when the target is in the safe. The index starts at 1 because entry 0 is
		/// the root.
		/// </summary>
		public void PasteFileJob(BatchReturnInfo brInfo) {
			string rootFullName = caller.globalVars.fileManager.copyFiles[0];
			string targetDir = (string)brInfo.paraToProgressJob.basicObj;
			brInfo.returnType = 0;
			int i = 1;
            caller.globalVars.dlgMsgList.CleanListItems();
			// The safe check is made once on the target folder and holds for every file in this
			// paste.
			bool beInSafe = caller.globalVars.fileSafeManager.IsInFileSafe(targetDir);
			for(; i < caller.globalVars.fileManager.copyFiles.Count; i++){
				if(caller.globalVars.dlgBar.GetBeQuit()){
					brInfo.returnType = ProgressStyle.QUIT_BY_USER;
					return;
				}else{
					string[] res;
					if(beInSafe){
						res = caller.globalVars.iou.CopyFileForPasteToFileSafe(rootFullName, caller.globalVars.fileManager.copyFiles[i], targetDir);
					}else{
						res = caller.globalVars.iou.CopyFileForPaste(rootFullName, caller.globalVars.fileManager.copyFiles[i], targetDir);
					}
					if(res[0].Equals("ok")){
						brInfo.successItems.Add(res[1]);
					}else{
						// Failures are listed as the source path built from the root and the name.
						caller.globalVars.dlgMsgList.AddItemToList(caller.globalVars.iou.GetRootDir(rootFullName).FullName + caller.globalVars.fileManager.copyFiles[i], "file");
						brInfo.returnType = ProgressStyle.ERROR_ABNORMAL;
					}
					// The progress value here is the copyFiles index, which runs from 1 to the
					// number of names, while the other jobs run from 0 to n - 1.
					caller.globalVars.dlgBar.SetProgressValue(i);
				}
			}
		}

		/// <summary>
		/// Paste uses a single set of messages, and its basicObj is the target path itself rather
		/// than a keyed dictionary.
		/// </summary>
		private ParaToProgressJob GetParaToProgressJobForPaste(object targetDir){
			Dictionary<int,string> _mapFromResultToStr = new Dictionary<int,string>();
			_mapFromResultToStr.Add(ProgressStyle.QUIT_BY_USER, caller.globalVars.culture.GetCultureText("paste_quit_info"));
			_mapFromResultToStr.Add(ProgressStyle.ERROR_NORMAL, caller.globalVars.culture.GetCultureText("paste_error_info"));
			_mapFromResultToStr.Add(ProgressStyle.ERROR_ABNORMAL, caller.globalVars.culture.GetCultureText("paste_error_info"));
			return new ParaToProgressJob(targetDir, _mapFromResultToStr, caller.globalVars.culture.GetCultureText("paste_do_not_finish"));
		}

		/// <summary>
		/// Selects every row; the root argument is not read.
		/// </summary>
		public void SelectAllItems(string root){
			for(int i = 0; i < listView.Items.Count; i++){
				listView.Items[i].Selected = true;
			}
		}

		/// <summary>
		/// Toggles each row's selection, so selected rows become unselected and the rest become
		/// selected.
		/// </summary>
		public void InvertSelection(string root){
			for(int i = 0; i < listView.Items.Count; i++){
				listView.Items[i].Selected = !listView.Items[i].Selected;
			}
		}
	}
}
