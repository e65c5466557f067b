/*
 * Backs up the current project files and the chosen template folders into one .pbz zip archive
 * with Ionic.Zip, and restores parts of such an archive. Project files go under a project folder
 * prefix and each template folder under a templates prefix, and restore relies on those prefixes.
 * Restoring takes two steps. ButtonFindBackupFile_Click validates the archive, stores its path in
 * TextPathBackupFile, enables the restore checkboxes for the parts present and lists the template
 * folders; ButtonRestore_Click then reopens that path and extracts. Any exception during backup or
 * restore ends in one localized error message.
 */
using Ionic.Zip;
using Microsoft.Win32;
using Velnoza.Wpf.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DragEventArgs = System.Windows.DragEventArgs;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using ListView = System.Windows.Controls.ListView;
using MessageBox = System.Windows.MessageBox;
using SelectionChangedEventArgs = System.Windows.Controls.SelectionChangedEventArgs;

namespace MbusOpcServerInterface
{
    public partial class BackupRestoreWindow : Window
    {
        /// <summary>
        /// Supplies the window's DataContext; the backup handler reads GroupListBox items as
        /// DirectoryInfo template folders.
        /// </summary>
        private VmTemplateWindow _ViewModel;

        public BackupRestoreWindow()
        {
            InitializeComponent();
            _ViewModel = new VmTemplateWindow();
            _ViewModel.Init(null, null, null);
            this.DataContext = _ViewModel;

            // Nothing is preselected, so a backup includes no template folders unless the user
            // picks them.
            GroupListBox.SelectedItems.Clear();
        }

        //BACKUP
        private void ButtonBackup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
                {
                    if (CheckBoxProjectFiles.IsChecked.Value)
                    {
                        // Every project file goes under the flat folder VelnoZa_Project; restore
                        // finds project files by that folder name.
                        zip.AddFile(ApplicationModel.MainProject.ProjectPath, "VelnoZa_Project");
                        zip.AddFile(ApplicationModel.MainProject.CsvPath, "VelnoZa_Project");

                        // The Modbus file is included only while IsModBus is set; a null
                        // MainProject throws and ends in the error message.
                        if (ApplicationModel.IsModBus)
                        {
                            zip.AddFile(ApplicationModel.MainProject.ModBusPath, "VelnoZa_Project");
                        }
                    }

                    foreach (object o in GroupListBox.SelectedItems)
                    {
                        // Items that are not DirectoryInfo are skipped.
                        System.IO.DirectoryInfo dir = o as System.IO.DirectoryInfo;
                        if (dir != null)
                        {
                            // Only .tpl files at the top level of the folder are taken; a folder
                            // without any is left out of the archive entirely.
                            System.IO.FileInfo[] tplFiles = dir.GetFiles("*.tpl");
                            if (tplFiles.Length > 0)
                            {
                                zip.AddDirectoryByName("VelnoZa_Templates\\" + dir.Name);

                                foreach (System.IO.FileInfo file in tplFiles)
                                    zip.AddFile(file.FullName, "VelnoZa_Templates\\" + dir.Name);
                            }
                        }
                    }

                    // The archive is built before the dialog opens; if the user cancels, nothing
                    // is written.
                    SaveFileDialog save = new SaveFileDialog();
                    save.Title = ResourceLanguageHandler.getValue(2706);
                    save.Filter = "VelnoZa project backup (*.pbz)|*.pbz";
                    save.DefaultExt = "pbz";

                    if (save.ShowDialog() == true)
                    {
                        string fileName = save.FileName;
                        // The check is case-sensitive, so "backup.PBZ" becomes "backup.PBZ.pbz".
                        if (!fileName.EndsWith(".pbz"))
                            fileName += ".pbz";

                        zip.Save(fileName);
                        MessageBox.Show(ResourceLanguageHandler.getValue(2707) + "\n" + fileName, "Backup/restore", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show(ResourceLanguageHandler.getValue(2708));
            }
        }

        private void ButtonRestore_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The path comes from TextPathBackupFile, which ButtonFindBackupFile_Click fills;
                // an empty or unreadable path throws and shows the error message.
                using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile(TextPathBackupFile.Text))
                {
                    if (CheckBoxProjectRestore.IsChecked.Value)
                    {
                        FolderBrowserDialog folderBrowser = new FolderBrowserDialog();
                        folderBrowser.Description = ResourceLanguageHandler.getValue(1231);
                        folderBrowser.ShowNewFolderButton = true;

                        // Cancelling this dialog skips the project part but still lets the
                        // template part run.
                        System.Windows.Forms.DialogResult result = folderBrowser.ShowDialog();
                        if (result == System.Windows.Forms.DialogResult.OK)
                        {
                            string folderName = folderBrowser.SelectedPath;

                            // Flattening drops the VelnoZa_Project prefix, so the files land
                            // directly in the chosen folder.
                            zip.FlattenFoldersOnExtract = true;

                            // Only .csv and .xml entries under VelnoZa_Project are extracted, and
                            // existing files with the same names are overwritten without asking.
                            zip.ExtractSelectedEntries(@"name = *.csv or name=*.xml", "VelnoZa_Project", folderName, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);

                            MessageBox.Show(ResourceLanguageHandler.getValue(2709) + "\n" + folderName);
                        }
                    }

                    if (CheckBoxTemplatesRestore.IsChecked.Value)
                    {
                        FolderBrowserDialog folderBrowser = new FolderBrowserDialog();
                        folderBrowser.Description = ResourceLanguageHandler.getValue(1231);
                        folderBrowser.ShowNewFolderButton = true;

                        System.Windows.Forms.DialogResult result = folderBrowser.ShowDialog();

                        // Cancelling here leaves the method; any project files already extracted
                        // stay in place.
                        if (result != System.Windows.Forms.DialogResult.OK) return;

                        string folderName = folderBrowser.SelectedPath;

                        zip.FlattenFoldersOnExtract = true;

                        // Each selected folder's .tpl files are extracted into a subfolder of the
                        // same name under the chosen folder, overwriting existing files.
                        foreach (ZipEntryData z in GroupListBoxRestore.SelectedItems)
                        {
                            zip.ExtractSelectedEntries(@"name = *.tpl", "VelnoZa_Templates\\" + z.Name, folderName + "\\" + z.Name, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
                        }
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show(ResourceLanguageHandler.getValue(2708));
            }
        }

        private void ButtonFindBackupFile_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog open = new OpenFileDialog();
            open.Title = ResourceLanguageHandler.getValue(2710);
            open.Filter = "VelnoZa project backup (*.pbz)|*.pbz";
            open.DefaultExt = "pbz";

            // Cancelling leaves the previous path and list untouched.
            if (open.ShowDialog() != true) return;

            string fileName = open.FileName;

            if (!fileName.EndsWith(".pbz"))
                fileName += ".pbz";

            try
            {
            using (ZipFile zip = new ZipFile(fileName))
            {
                List<ZipEntry> entries = zip.Entries.ToList();

                // Prefix checks on entry names decide which parts the archive holds. If neither
                // part is present, the file is rejected and the previous path stays.
                bool isProjectFolder = entries.Any(z => z.FileName.StartsWith("VelnoZa_Project"));
                bool isTemplateFolder = entries.Any(z => z.FileName.StartsWith("VelnoZa_Templates"));

                if (!isProjectFolder && !isTemplateFolder)
                {
                    System.Windows.MessageBox.Show(ResourceLanguageHandler.getValue(2711), ResourceLanguageHandler.getValue(4508), MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                else
                {
                    TextPathBackupFile.Text = fileName;
                    // A part that is missing from the archive gets its restore checkbox disabled.
                    CheckBoxProjectRestore.IsEnabled = isProjectFolder;
                    CheckBoxTemplatesRestore.IsEnabled = isTemplateFolder;

                    // Directory entry names look like "VelnoZa_Templates/Name/"; removing the
                    // prefix and every slash leaves "Name", which restore uses as both folder and
                    // selection.
                    var displayedEntries = from entry in entries
                                           where entry.IsDirectory && entry.FileName.StartsWith("VelnoZa_Templates")
                                           select new ZipEntryData
                                           {
                                               Name = entry.FileName.Replace("VelnoZa_Templates", "").Replace("/", ""),
                                               Entry = entry,
                                           };

                    GroupListBox.DisplayMemberPath = "Name";
                    GroupListBoxRestore.ItemsSource = displayedEntries;
                    // Clears any selection, so no template folder is restored unless the user
                    // picks it.
                    GroupListBoxRestore.SelectedItems.Clear();

                }
            }
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show(ResourceLanguageHandler.getValue(2711), ResourceLanguageHandler.getValue(4508), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void CheckBoxSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            GroupListBox.SelectAll();
        }

        private void CheckBoxSelectAll_Unchecked(object sender, RoutedEventArgs e)
        {
            // Setting SelectedItem to null clears the whole multiple selection; the restore list's
            // handler below works the same way.
            GroupListBox.SelectedItem = null;
        }

        private void CheckBoxRestoreAll_Checked(object sender, RoutedEventArgs e)
        {
            GroupListBoxRestore.SelectAll();
        }

        private void CheckBoxRestoreAll_Unchecked(object sender, RoutedEventArgs e)
        {
            GroupListBoxRestore.SelectedItem = null;
        }

    }

    /// <summary>
    /// Row in the restore list. Name is the template folder name that restore extracts, and Entry
    /// is the archive's directory entry. ToString returns Name, so the list shows it even without
    /// DisplayMemberPath.
    /// </summary>
    public class ZipEntryData
    {
        public string Name { get; set; }
        public ZipEntry Entry { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
