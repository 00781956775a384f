/*
 * Downloads remote files over a WinSCP session in binary mode into a local directory, optionally
 * deleting the remote copies. Failure messages and the local paths written are recorded in an
 * output object exposed as CommandOutput.
 */
namespace UwpToolUpgrader.Model.RemoteClients.WinScp.Commands
{
   using System.Collections.Generic;
   using System.Linq;

   using WinSCP;

   internal class GetFiles : SessionCommand
   {
      private readonly GetFilesOutput _getFilesOutput;

      public GetFiles()
      {
         RemoveRemoteFiles = false;

         _getFilesOutput = new GetFilesOutput();
         CommandOutput = _getFilesOutput;
      }

      public string SftpPath { get; set; }
      public string DownloadToLocalPath { get; set; }
      public bool RemoveRemoteFiles { get; set; }
      
      protected override void OnExecuteInSession(Session session)
      {
         TransferOptions transferOptions = WinScpFactory.GetTransferOptions(TransferMode.Binary);
         TransferOperationResult transferResult = session.GetFiles(SftpPath,
            DownloadToLocalPath + @"\", RemoveRemoteFiles, transferOptions);

         // IsFailed and ExceptionMessages are only set on failure, so a later successful run on
         // the same instance keeps the earlier failure.
         if (!transferResult.IsSuccess)
         {
            _getFilesOutput.ExceptionMessages = transferResult.Failures.Select(e => e.Message).ToList();
            _getFilesOutput.IsFailed = true;
         }

         // Refilled on each run from each transfer's Destination. The as-cast skips AddRange if
         // the property holds an IList that is not a List<string>.
         _getFilesOutput.DownloadedLocalFiles.Clear();
         (_getFilesOutput.DownloadedLocalFiles as List<string>)?.AddRange(transferResult.Transfers
            .Select(p => p.Destination));
      }

      internal class GetFilesOutput : ISessionCommandOutputGetFiles
      {
         public GetFilesOutput()
         {
            DownloadedLocalFiles = new List<string>();

            ExceptionMessages = new List<string>();
            IsFailed = false;
         }

         public IList<string> DownloadedLocalFiles { get; internal set; }
         public bool IsFailed { get; set; }
         public IList<string> ExceptionMessages { get; set; }
      }
   }
}
