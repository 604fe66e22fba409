/*
 * Mirrors a vendor folder from the machine-wide application data folder into the same relative
 * path under the user's documents folder. It recurses into subfolders and overwrites files, and it
 * swallows failures per entry so one bad item doesn't stop the rest.
 */
using System;
using System.IO;
namespace FirmwareInstaller{
    class Program{

        static void Main(string[] args){

            string CommonAppdataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string docpath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            string sourcePath = Path.Combine(CommonAppdataPath, "Radiodetection Ltd", "RD Manager", "M-LOCATOR");
            string destPath = Path.Combine(docpath, "Radiodetection Ltd", "RD Manager", "M-LOCATOR");

            copyDirectory(sourcePath, destPath);
        }

        
        public static void copyDirectory(string szSourceFolder, string szDestinationFolder){
            try{

                // The trailing separator lets names be joined by plain concatenation below.
                if (szDestinationFolder[szDestinationFolder.Length - 1] != Path.DirectorySeparatorChar){
                    szDestinationFolder += Path.DirectorySeparatorChar;
                }
                if (!Directory.Exists(szDestinationFolder)){
                    Directory.CreateDirectory(szDestinationFolder);
                }

                // A missing source throws here, and the outer catch then returns quietly, leaving
                // only the empty destination folder.
                string[] szFileSystemEntries = Directory.GetFileSystemEntries(szSourceFolder);
                foreach (string szFileSystemEntry in szFileSystemEntries){
                    try{
                        if (Directory.Exists(szFileSystemEntry)){ // sub-directory
                             // Each nested call adds its own separator and creates its folder
                             // before copying into it.
                             copyDirectory(szFileSystemEntry, szDestinationFolder + Path.GetFileName(szFileSystemEntry));
                        }
                        else{ // file
                            // Passing true overwrites files already at the destination.
                            File.Copy(szFileSystemEntry, szDestinationFolder + Path.GetFileName(szFileSystemEntry), true);
                        }
                    }catch{
                        //Suppress 
                    }
                }
            }
            catch{
              // Suppress
            }
        }
    }
}
