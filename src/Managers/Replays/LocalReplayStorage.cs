/*
 * Stores replays as pairs of files in a folder under the persistent data path: a raw header file
 * and a zipped actions file that share a timestamp stem. Public calls hand their work to
 * StartThread and report through AddCallback. Most of them first run RefreshFiles, which rescans
 * the folder, totals file sizes and updates a header cache. The files list, the header cache and
 * allFilesSize are shared across those calls and guarded by the lock on files.
 * CheckAndFlushOldReplays frees space against a fixed byte quota by deleting the oldest pairs.
 */
using BRINOLIO.Managers.Replays.Thread;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace BRINOLIO.Managers.Replays
{
   public class LocalReplayStorage : ReplayStorageBase
   {
      private const string REPLAY_HISTORY_ITEM_EXTENTION = Config.ReplaysStorage.HEADER_FILE_EXTENSION;
      private const string REPLAY_ACTIONS_ITEM_EXTENTION = Config.ReplaysStorage.ACTIONS_FILE_EXTENSION;

      /// <summary>
      /// Cached header for one replay. size lets UpdateHistoryData skip rereading an unchanged
      /// file, isChecked marks entries seen in the latest scan, and referenceFileName holds the
      /// full path of the matching actions file.
      /// </summary>
      private class ReplayHistoryData : IReplayHistoryData
      {

         public long size;
         public bool isChecked;

         public byte[] data
         {
            get;
            set;
         }

         public string referenceFileName
         {
            get;
            set;
         }
      }

      public long allFilesSize
      {
         get;
         private set;
      }

      public override StorageType type
      {
         get
         {
            return StorageType.Local;
         }
      }
      
      /// <summary>
      /// Byte budget for the replay folder; free space is this minus allFilesSize.
      /// </summary>
      public const int filesSizeQuota = 10000000;
      public const string replayFolderName = "Replays";

      public readonly string dataPath;

      /// <summary>
      /// Keyed by the header file name without its directory, and replaced wholesale by
      /// UpdateHistoryData.
      /// </summary>
      private Dictionary<string, ReplayHistoryData> historyData = new Dictionary<string, ReplayHistoryData>();

      /// <summary>
      /// Result of the last folder scan; locking on it also guards historyData and allFilesSize.
      /// </summary>
      private readonly List<FileInfo> files = new List<FileInfo>();
      private readonly object checkAndCreateReplayFolderMutex = new object();

      public LocalReplayStorage()
      {
         this.dataPath = Path.Combine(Application.persistentDataPath, replayFolderName);
      }


      public override void Initialize(Action<bool> callback)
      {
         this.RefreshFiles(() =>
         {
            UseCallback(callback, true);
         });
      }

      public override void SaveReplay(DateTime date, byte[] historyItemData, byte[] actionsData, Action<bool> callback = null)
      {
            // Only the actions payload is compressed; the header bytes are written as given, so
            // UpdateHistoryData can read them back unchanged.
            this.ZipData(actionsData, (byte[] zipped) => 
               {
                  StartThread(() => 
                     {
                         SaveReplay_INTERNAL(date, historyItemData, zipped, callback);
                     });
               });
      }

      public void SaveReplay_INTERNAL(DateTime date, byte[] historyItemData, byte[] actionsData, Action<bool> callback = null)
      {
         lock(this.files)
         {
            var folderName = this.CheckAndCreateReplayFolder();
            // Both files get this stem and differ only by extension, which is how a header is
            // later paired with its actions file; hh with tt gives a 12-hour clock plus an AM/PM
            // designator.
            var dateFormated = date.ToString("yyyy-MM-dd_hh-mm-ss-tt");

            string fileHistoryName = string.Format("replay-{0}{1}", dateFormated, REPLAY_HISTORY_ITEM_EXTENTION);
            string fileActionsName = string.Format("replay-{0}{1}", dateFormated, REPLAY_ACTIONS_ITEM_EXTENTION);

            var fullFileHistoryName = Path.Combine(folderName, fileHistoryName);
            var fullFileActionsName = Path.Combine(folderName, fileActionsName);

            File.WriteAllBytes(fullFileHistoryName, historyItemData);
            File.WriteAllBytes(fullFileActionsName, actionsData);
         }

         // Rescans after writing, so the new pair is counted in allFilesSize and the header cache
         // before the callback is queued.
         this.RefreshFiles(() => 
            {
               AddCallback(callback, true);
            });
      }

      protected override void LoadRawHeadersData(Action<List<IReplayHistoryData>> callback)
      {
            this.RefreshFiles(() =>
            {
               StartThread(() => 
                  {
                     LoadRawHeadersData_INTERNAL(callback);
                  });
            });
      }

      private void LoadRawHeadersData_INTERNAL(Action<List<IReplayHistoryData>> callback)
      {
         lock(this.files)
         {
            // ToList gives the caller its own list, separate from later reassignments of
            // historyData.
            var historyDataList = this.historyData.Values.OfType<IReplayHistoryData>().ToList();

            AddCallback(callback, historyDataList);
         }
      }

      protected override void LoadReplayData(string actionsFileName, Action<byte[]> callback)
      {
         StartThread(() => 
            {
               LoadReplayData_INTERNAL(actionsFileName, callback);
            });
      }

      private void LoadReplayData_INTERNAL(string actionsFileName, Action<byte[]> callback)
      {
         byte[] dataSerialized = null;

         // A missing or unreadable file leaves dataSerialized null, and that null is still passed
         // to UnZipData.
         try
         {
            dataSerialized = File.ReadAllBytes(actionsFileName);
         }
         catch(Exception)
         {
            
         }

         this.UnZipData(dataSerialized, (byte[] unzipped) =>
            {
               AddCallback(callback, unzipped);
            });
      }

      protected override void LoadReplayData(int matchId, Action<byte[]> callback)
      {
         string actionsFileName = string.Empty;

         lock(this.files)
         {
            // matchId is a position in the cache's value enumeration; outside 0 to Count-1 the
            // callback receives null at once.
            if(matchId < 0 || matchId >= this.historyData.Count)
            {
               AddCallback(callback, null);
               return;
            }

            actionsFileName = this.historyData.Values.ElementAt(matchId).referenceFileName;
         }

         // The path is read under the lock, but the file is loaded outside it through the
         // path-based overload.
         LoadReplayData(actionsFileName, callback);
      }

      public override void CheckAndFlushOldReplays(int minSizeRequired, Action<bool> callback = null)
      {
         this.RefreshFiles(() =>
                      {
                         StartThread(() => 
                            {
                               this.CheckAndFlushOldReplays_Internal(minSizeRequired, callback);
                            });
                      });
      }

      public void CheckAndFlushOldReplays_Internal(int minSizeRequired, Action<bool> callback = null)
      {
         lock(this.files)
         {
            // Deletes replay pairs, oldest first, until free space covers the request or no files
            // remain. For example, with 9,500,000 bytes used and 800,000 required, free space is
            // 500,000; removing a 300,000-byte pair raises it to 800,000 and the loop stops.
            while(minSizeRequired > (filesSizeQuota - this.allFilesSize) && this.files.Count > 0)
            {
               // Only header files are ordered by creation time; each actions file is found from
               // its header's path.
               var headers = this.files.Where(x => x.CheckExtention(REPLAY_HISTORY_ITEM_EXTENTION) == true).OrderBy(x =>
                     {
                        return x.creationDate;
                     });

               var headerRemove = headers.FirstOrDefault();

               // Files remain but none of them is a header, so no further pair can be freed and
               // the callback gets false.
               if(headerRemove == null)
               {
                  AddCallback(callback, false);
                  return;
               }

               this.files.Remove(headerRemove);
               this.allFilesSize -= headerRemove.size;

               headerRemove.Delete();

               // Replaces the header extension with the actions extension, the same derivation
               // UpdateHistoryData uses for referenceFileName.
               var actionsFileName = headerRemove.path.Substring(0, headerRemove.path.Length - REPLAY_HISTORY_ITEM_EXTENTION.Length) + REPLAY_ACTIONS_ITEM_EXTENTION;

               var action = this.files.FirstOrDefault(x => x.path == actionsFileName);

               if(action != null)
               {
                  this.files.Remove(action);
                  this.allFilesSize -= action.size;

                  action.Delete();
               }
            }
         }

         // historyData is not changed here; entries for deleted headers drop out on the next
         // RefreshFiles.
         AddCallback(callback, (filesSizeQuota - this.allFilesSize) >= minSizeRequired);
      }

      protected override void RefreshFiles(Action callback = null)
      {
         StartThread(() =>
                      {
                         RefreshFiles_INTERNAL(callback);
                      });
      }

      public void RefreshFiles_INTERNAL(Action callback)
      {
         lock(this.files)
         {
            // The list is rebuilt from the directory on every call, so it also reflects files
            // changed outside this class.
            this.files.Clear();
            
            var folderName = this.CheckAndCreateReplayFolder();

            var filesInDirectory = Directory.GetFiles(folderName);

            foreach(var file in filesInDirectory)
            {
               var fileInfo = new FileInfo(file);
               this.files.Add(fileInfo);
            }

            this.allFilesSize = 0;

            for(int i = 0; i < this.files.Count; ++i)
            {
               this.allFilesSize += this.files[i].size;
            }

            this.UpdateHistoryData();
         }

         this.AddCallback(callback);
      }

      private void UpdateHistoryData()
      {
         // Mark and sweep: every entry starts unmarked, each header found on disk marks its entry,
         // and unmarked entries are dropped at the end.
         foreach(var item in this.historyData.Values)
         {
            item.isChecked = false;
         }

         for(int i = 0; i < this.files.Count; ++i)
         {
            var fileInfo = this.files[i];

            if(!fileInfo.path.EndsWith(REPLAY_HISTORY_ITEM_EXTENTION))
            {
               continue;
            }

            var name = Path.GetFileName(fileInfo.path);
            
            ReplayHistoryData replayHistoryData;
            // A header is reread when its name is new or its size differs from the cached size;
            // otherwise the cached bytes are reused.
            if(!this.historyData.TryGetValue(name, out replayHistoryData) || replayHistoryData.size != fileInfo.size)
            {
               replayHistoryData = new ReplayHistoryData();
               var dataHistory = File.ReadAllBytes(fileInfo.path);

               replayHistoryData.size = fileInfo.size;
               replayHistoryData.referenceFileName = fileInfo.path.Substring(0, fileInfo.path.Length - REPLAY_HISTORY_ITEM_EXTENTION.Length) + REPLAY_ACTIONS_ITEM_EXTENTION;
               replayHistoryData.data = dataHistory;

               this.historyData[name] = replayHistoryData;
            }

            replayHistoryData.isChecked = true;
         }

         this.historyData = this.historyData.Where(x => x.Value.isChecked == true).ToDictionary(x => x.Key, x => x.Value);
      }

      private void ClearNonReplayFiles(Action callback)
      {
         this.RefreshFiles(() =>
                      {
                         StartThread(() => 
                            {
                                ClearNonReplayFiles_INTERNAL(callback);
                            });   
                      });
      }

      private void ClearNonReplayFiles_INTERNAL(Action callback)
      {
         lock(this.files)
         {
            // Every file ending in neither replay extension is taken out of the list and deleted
            // from disk.
            List<FileInfo> wrongFiles = this.files.Where(x => !x.CheckExtention(REPLAY_ACTIONS_ITEM_EXTENTION) && !x.CheckExtention(REPLAY_HISTORY_ITEM_EXTENTION)).ToList();
            this.files.RemoveAll(x => wrongFiles.Contains(x) == true);

            for(int i = 0; i < wrongFiles.Count; ++i)
            {
               wrongFiles[i].Delete();
            }
         }

         this.AddCallback(callback);
      }

      public override void RemoveAllFiles(Action callback = null)
      {
            // Runs on the calling thread; historyData and allFilesSize keep their old values until
            // the next RefreshFiles.
            lock(this.files)
            {
               this.files.Clear();
            
                var folderName = this.CheckAndCreateReplayFolder();

                var directory = new DirectoryInfo(folderName);
                var filesInDirectory = directory.GetFiles();

                foreach (var file in filesInDirectory)
                {
                    file.Delete();
                }
            }

         this.AddCallback(callback);
      }

      private string CheckAndCreateReplayFolder()
      {
         lock(this.checkAndCreateReplayFolderMutex)
         {
            if(!Directory.Exists(this.dataPath))
            {
               Directory.CreateDirectory(this.dataPath);
            }
         }
         return this.dataPath;
      }

      /// <summary>
      /// Records a file's path, size and creation time when it is constructed; later changes on
      /// disk are not reflected.
      /// </summary>
      private class FileInfo
      {
         public readonly string path;
         public readonly DateTime creationDate;
         public readonly long size;

         private System.IO.FileInfo info;

         public FileInfo(string filePath)
         {
            this.path = filePath;
            this.info = new System.IO.FileInfo(filePath);

            this.size = this.info.Length;
            this.creationDate = this.info.CreationTime;
         }

         public void Delete()
         {
            // info is cleared after deletion, so a second Delete does nothing.
            if(this.info == null)
            {
               return;
            }
            
            this.info.Delete();
            this.info = null;
         }

         public bool CheckExtention(string extention)
         {
            return this.path.EndsWith(extention);            
         }
      }
   }
}
