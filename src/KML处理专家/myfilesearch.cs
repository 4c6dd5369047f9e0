/*
 * Walks a directory tree recursively. It can mirror the tree into WinForms TreeNode objects, or
 * collect files by exact name or by name suffix. Each method handles the files of one directory
 * first and then recurses into every subdirectory, so a directory's own files come ahead of its
 * subfolders. The two suffix searches append to the public lists, which are never cleared, so
 * repeated calls add to earlier results.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace KML处理专家
{
    public class myfilesearch
    {
        int j = 0;

        public List<FileInfo> lfileinfo = new List<FileInfo>();

        public List<string> lfilepath = new List<string>();

        /// <summary>
        /// Sets node's Text to the directory name and its Tag to the full path, then adds one child
        /// per file and one per subdirectory. The recursive call overwrites each subdirectory
        /// child's Text and Tag with that subdirectory's own name and path.
        /// </summary>
        public void directorytotree(string path, TreeNode node)
        {
            DirectoryInfo lDir = new DirectoryInfo(path);
            node.Text = lDir.Name;
            node.Tag = lDir.FullName;
            FileInfo[] lfile = lDir.GetFiles("*.*");
            foreach (FileInfo f in lfile)
            {
                TreeNode cNode = new TreeNode();
                cNode.Text = f.Name;
                cNode.Tag = f.FullName;
                node.Nodes.Add(cNode);
            }
            DirectoryInfo[] diArr = lDir.GetDirectories();
            foreach (DirectoryInfo d in diArr)
            {
                TreeNode cNode = new TreeNode();
                cNode.Text = lDir.Name;
                cNode.Tag = lDir.FullName;
                node.Nodes.Add(cNode);
                directorytotree(d.FullName, cNode);
            }
        }


        /// <summary>
        /// Leaves result untouched when nothing matches. Each match overwrites it, so the last
        /// match in traversal order wins. The name comparison is exact and case-sensitive.
        /// </summary>
        public static void SearchFile(string path, string file, ref string result)
        {
            DirectoryInfo dire = new DirectoryInfo(path);
            FileInfo[] lFile = dire.GetFiles();
            foreach (var item in lFile)
            {

                if (item.Name == file)
                {
                    result = item.FullName;
                }

            }
            DirectoryInfo[] lDir = dire.GetDirectories();
            foreach (var item in lDir)
            {
                SearchFile(item.FullName, file, ref result);

            }
        }
        public void SearchFileByExtension(string path, string[] extension)
        {
            DirectoryInfo dire = new DirectoryInfo(path);
            FileInfo[] lFile = dire.GetFiles();
            foreach (var item in lFile)
            {
                for (int i = 0; i < extension.Length; i++)
                {
                    // Blank entries are skipped, but EndsWith tests the untrimmed text. A file
                    // that matches two entries, for example ".kml" and "kml", is added once per
                    // entry.
                    if (extension[i].Trim() != "" && item.Name.EndsWith(extension[i]))
                    {
                        lfileinfo.Add(item);
                    }
                }
            }

            DirectoryInfo[] lDir = dire.GetDirectories();
            foreach(DirectoryInfo d in lDir)
            {
                SearchFileByExtension(d.FullName, extension);
            }
        }
        public void SearchFileByExtensionReturnFileName(string path, string[] extension)
        {
            DirectoryInfo dire = new DirectoryInfo(path);
            FileInfo[] lFile = dire.GetFiles();
            foreach (var item in lFile)
            {
                for (int i = 0; i < extension.Length; i++)
                {
                    if (extension[i].Trim() != "" && item.Name.EndsWith(extension[i]))
                    {
                        // Collects full paths instead of FileInfo objects, with the same matching
                        // and duplicate behaviour as SearchFileByExtension.
                        lfilepath.Add(item.FullName);
                    }
                }
            }

            DirectoryInfo[] lDir = dire.GetDirectories();
            foreach (DirectoryInfo d in lDir)
            {
                SearchFileByExtensionReturnFileName(d.FullName, extension);
            }
        }
    }
}
