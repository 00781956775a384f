// Stand-in for WinSCP's .NET assembly, which is not served here: the session and transfer
// settings that UwpToolUpgrader.Model sets, read by Session (Session.cs) over SSH.NET.
namespace WinSCP {
    public enum Protocol {
        Sftp
    }

    public enum TransferMode {
        Binary
    }

    public enum TransferResumeSupportState {
        Off
    }

    public class SessionOptions {
        public Protocol Protocol { get; set; }
        public string HostName { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public int PortNumber { get; set; }
        public string SshHostKeyFingerprint { get; set; }
    }

    public class TransferResumeSupport {
        public TransferResumeSupportState State { get; set; }
    }

    public class TransferOptions {
        public TransferMode TransferMode { get; set; }
        public TransferResumeSupport ResumeSupport { get; } = new TransferResumeSupport();
    }
}
