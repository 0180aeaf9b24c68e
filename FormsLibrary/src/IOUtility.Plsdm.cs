using System;
using System.IO;
using System.Xml;

namespace FormsLibrary
{
    /// <summary>
    /// The .plsdm file: the XML header (WriteSDMHeader / ReadSDMHeader) whose root "plsdm" holds
    /// owner_id, owner_subscription_email, share_subscription_emails, file_name (the original
    /// name), salt and iv, followed by the content encrypted with AES under the key that Safeway
    /// derives from the header.
    /// </summary>
    public partial class IOUtility
    {
        public const string PlsdmHeaderName = "plsdm";

        private Safeway plsdmSafeway = new Safeway("secret_data_manager_plsdm");

        /// <summary>The header of a .plsdm file; null when the file is not one or cannot be read.</summary>
        public XmlDocument ReadSDMHeaderGeneric(string fileName)
        {
            XmlDocument doc;
            try
            {
                doc = this.ReadSDMHeader(fileName);
            }
            catch (IOException)
            {
                return null;
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
            if (doc == null || !doc.DocumentElement.Name.Equals(PlsdmHeaderName))
            {
                return null;
            }
            return doc;
        }

        /// <summary>
        /// One file of the list's Encode or Decode. "encode" writes srcPath + ".plsdm" for the
        /// current user, shared with the e-mails in comradesManager.myComrades; "decode" writes the
        /// plain file under its original name into tmpPath, or beside the .plsdm when tmpPath is "".
        /// The source file is removed once the new one is written. Returns {"ok", written file},
        /// or {"error", srcPath} with nothing changed.
        /// </summary>
        public string[] EncodeDecodeOne(string srcPath, string tmpPath, string jobStr, bool beInSafe)
        {
            string target = "";
            if (jobStr.Equals("encode"))
            {
                // In the file safe a .plsdm of that name is replaced, and the one it replaces is
                // archived.
                target = beInSafe
                    ? this.EncodeFileInSafe(srcPath, srcPath + HelperMethods.FILETYPE, this.gVars.comradesManager.myComrades)
                    : this.EncodeFile(srcPath, srcPath + HelperMethods.FILETYPE, this.gVars.comradesManager.myComrades);
            }
            else if (jobStr.Equals("decode"))
            {
                target = this.DecodeFile(srcPath, String.IsNullOrEmpty(tmpPath) ? Path.GetDirectoryName(srcPath) : tmpPath, false);
            }
            if (String.IsNullOrEmpty(target))
            {
                return new string[] { "error", srcPath };
            }
            // The file safe keeps its encrypted file when one is decoded into the chosen folder.
            if (beInSafe && jobStr.Equals("decode"))
            {
                return new string[] { "ok", target };
            }
            try
            {
                File.Delete(srcPath);
            }
            catch (Exception)
            {
                File.Delete(target);
                return new string[] { "error", srcPath };
            }
            return new string[] { "ok", target };
        }

        /// <summary>
        /// Decrypts a .plsdm that belongs to the current user into destFolder under its original
        /// name; returns that path, or "" when the file is not one, is not the user's, the name is
        /// taken or decrypting fails. The .plsdm is left as it is. flag is not used (the opened-file
        /// caller passes false).
        /// </summary>
        public string DecodeFile(string encryptedFullName, string destFolder, bool flag)
        {
            XmlDocument doc = this.ReadSDMHeaderGeneric(encryptedFullName);
            if (doc == null)
            {
                return "";
            }
            XmlElement header = doc.DocumentElement;
            if (!this.gVars.fileManager.BelongToCurrentUser(header.GetAttribute("owner_id"),
                header.GetAttribute("owner_subscription_email"), header.GetAttribute("share_subscription_emails")))
            {
                return "";
            }
            string target = Path.Combine(destFolder, Path.GetFileName(header.GetAttribute("file_name")));
            if (File.Exists(target))
            {
                return "";
            }
            bool created = false;
            try
            {
                using (FileStream input = new FileStream(encryptedFullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    ReadSDMHeader(input);
                    using (FileStream output = new FileStream(target, FileMode.CreateNew, FileAccess.Write))
                    {
                        created = true;
                        this.plsdmSafeway.DecryptStream(input, output, this.FileKey(header), header.GetAttribute("iv"));
                    }
                }
                return target;
            }
            catch (Exception)
            {
                if (created)
                {
                    File.Delete(target);
                }
                return "";
            }
        }

        /// <summary>
        /// Writes the edited of.decryptedFile back into the .plsdm of.workFileName, keeping its
        /// header (owner, shares, original name). The .plsdm is only replaced once the new one is
        /// complete.
        /// </summary>
        public void EncodeOpenedFile(OpenedFile of)
        {
            string workFile = this.GetFileInfo(of.workFileName).FullName;
            XmlDocument doc = this.ReadSDMHeaderGeneric(workFile);
            if (doc == null)
            {
                throw new IOException("Not an encrypted file: " + workFile);
            }
            string tmpFile = TempFileBeside(workFile);
            if (!this.WritePlsdm(of.decryptedFile, tmpFile, doc))
            {
                throw new IOException("Cannot encrypt " + of.decryptedFile);
            }
            if (this.gVars.fileSafeManager.IsInFileSafe(workFile))
            {
                this.ReplaceInSafe(tmpFile, workFile);
                return;
            }
            File.Replace(tmpFile, workFile, null);
        }

        /// <summary>
        /// Paste of one copied file (srcRoot + fileName) into a folder of the file safe: a plain
        /// file is stored encrypted as name.plsdm, a .plsdm as it is. A file of that name in the
        /// safe is replaced and archived. Returns {"ok", name in the safe} or {"error", message}.
        /// </summary>
        public string[] CopyFileForPasteToFileSafe(string srcRoot, string fileName, string targetDir)
        {
            try
            {
                FileInfo srcFile = new FileInfo(this.GetRootDir(srcRoot).FullName + fileName);
                if (!srcFile.Exists)
                {
                    return new string[] { "error", srcFile.FullName };
                }
                bool encrypted = this.ReadSDMHeaderGeneric(srcFile.FullName) != null;
                string target = this.GetRootDir(targetDir).FullName + srcFile.Name + (encrypted ? "" : HelperMethods.FILETYPE);
                if (new FileInfo(target).FullName.Equals(srcFile.FullName))
                {
                    return new string[] { "ok", srcFile.Name };
                }
                if (encrypted)
                {
                    string tmpFile = TempFileBeside(target);
                    File.Copy(srcFile.FullName, tmpFile, false);
                    this.ReplaceInSafe(tmpFile, target);
                }
                else if (String.IsNullOrEmpty(this.EncodeFileInSafe(srcFile.FullName, target, "")))
                {
                    return new string[] { "error", srcFile.FullName };
                }
                return new string[] { "ok", Path.GetFileName(target) };
            }
            catch (Exception ex)
            {
                return new string[] { "error", ex.Message };
            }
        }

        /// <summary>The AES key of a .plsdm, from its header's owner_id and salt.</summary>
        private byte[] FileKey(XmlElement header)
        {
            return this.plsdmSafeway.DeriveFileKey(header.GetAttribute("owner_id"), header.GetAttribute("salt"));
        }

        /// <summary>A new file name in the folder of path, for a file written before it takes path's place.</summary>
        private static string TempFileBeside(string path)
        {
            return Path.Combine(Path.GetDirectoryName(path), Guid.NewGuid().ToString("N") + ".tmp");
        }

        /// <summary>
        /// Encrypts srcPath (as EncodeFile does) into target in the file safe, replacing a target
        /// that exists; returns target, or "" when encrypting fails.
        /// </summary>
        private string EncodeFileInSafe(string srcPath, string target, string shareEmails)
        {
            string tmpFile = TempFileBeside(target);
            if (String.IsNullOrEmpty(this.EncodeFile(srcPath, tmpFile, shareEmails)))
            {
                return "";
            }
            try
            {
                this.ReplaceInSafe(tmpFile, target);
            }
            catch (Exception)
            {
                File.Delete(tmpFile);
                return "";
            }
            return target;
        }

        /// <summary>
        /// Puts the finished tmpFile in place of target in the file safe: the target it replaces
        /// is archived first, and the new one's checksum is kept.
        /// </summary>
        private void ReplaceInSafe(string tmpFile, string target)
        {
            if (File.Exists(target))
            {
                this.gVars.fileSafeManager.ArchiveFile(target);
                File.Delete(target);
            }
            File.Move(tmpFile, target);
            this.gVars.fileSafeManager.SaveChecksum(target);
        }

        /// <summary>
        /// Encrypts the plain file srcPath into the new file target for the current user, shared
        /// with shareEmails (';'-separated); returns target, or "" when there is no current user,
        /// target exists already or writing fails.
        /// </summary>
        private string EncodeFile(string srcPath, string target, string shareEmails)
        {
            if (!this.gVars.userManager.hasCurrentUser() || File.Exists(target))
            {
                return "";
            }
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<" + PlsdmHeaderName + " />");
            XmlElement header = doc.DocumentElement;
            header.SetAttribute("owner_id", this.gVars.userManager.GetCurrentValue("user_id"));
            header.SetAttribute("owner_subscription_email", this.gVars.userManager.GetCurrentValue("subscription_email"));
            header.SetAttribute("share_subscription_emails", shareEmails ?? "");
            header.SetAttribute("file_name", Path.GetFileName(srcPath));
            header.SetAttribute("salt", Safeway.NewRandomBase64(16));
            return this.WritePlsdm(srcPath, target, doc) ? target : "";
        }

        /// <summary>
        /// Writes header (with a new iv) and the encrypted content of plainFile into the new file
        /// target; on failure removes what it wrote and returns false.
        /// </summary>
        private bool WritePlsdm(string plainFile, string target, XmlDocument doc)
        {
            XmlElement header = doc.DocumentElement;
            header.SetAttribute("iv", Safeway.NewRandomBase64(16));
            bool created = false;
            try
            {
                using (FileStream input = new FileStream(plainFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (FileStream output = new FileStream(target, FileMode.CreateNew, FileAccess.Write))
                {
                    created = true;
                    WriteSDMHeader(output, doc.OuterXml);
                    this.plsdmSafeway.EncryptStream(input, output, this.FileKey(header), header.GetAttribute("iv"));
                }
                return true;
            }
            catch (Exception)
            {
                if (created)
                {
                    File.Delete(target);
                }
                return false;
            }
        }
    }
}
