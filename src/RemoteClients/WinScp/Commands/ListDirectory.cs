/*
 * Lists a remote directory in a WinSCP session and prints one console line per entry, with its
 * name, size, permissions and last write time. It sets no CommandOutput.
 */
namespace UwpToolUpgrader.Model.RemoteClients.WinScp.Commands
{
   using System;

   using WinSCP;

   internal class ListDirectory : SessionCommand
   {
      public string RemoteDirectoryToList { get; set; }

      protected override void OnExecuteInSession(Session session)
      {
         RemoteDirectoryInfo directoryInfo = session.ListDirectory(RemoteDirectoryToList);
         foreach (RemoteFileInfo fileInfo in directoryInfo.Files)
         {
            Console.WriteLine(@"{0} with size {1}, permissions {2} and last modification at {3}",
               fileInfo.Name, fileInfo.Length, fileInfo.FilePermissions, fileInfo.LastWriteTime);
         }
      }
   }
}
