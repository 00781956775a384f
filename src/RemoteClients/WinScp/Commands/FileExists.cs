/*
 * Checks whether a remote path exists within an open WinSCP session. The answer goes into an
 * output object that the constructor creates once and exposes as CommandOutput.
 */
namespace UwpToolUpgrader.Model.RemoteClients.WinScp.Commands
{
   using System.Collections.Generic;

   using WinSCP;

   internal class FileExists : SessionCommand
   {
      private readonly FileExistsOutput _fileExistsOutput;

      public string SftpPath { get; set; }

      public FileExists()
      {
         _fileExistsOutput = new FileExistsOutput();
         CommandOutput = _fileExistsOutput;
      }

      protected override void OnExecuteInSession(Session session)
      {
         // Each run overwrites Exists; nothing here changes IsFailed or ExceptionMessages.
         _fileExistsOutput.Exists = session.FileExists(SftpPath);
      }

      internal class FileExistsOutput : ISessionCommandOutputFileExists
      {
         public FileExistsOutput()
         {
            Exists = false;

            ExceptionMessages = new List<string>();
            IsFailed = false;
         }

         public bool Exists { get; internal set; }
         public bool IsFailed { get; set; }
         public IList<string> ExceptionMessages { get; set; }
      }
   }
}
