/*
 * Error-level log request that also carries an exception, which LoggerManager attaches to the NLog
 * event; the exception may be null.
 */
using System;

namespace UwpToolUpgrader.Model.Management.Logger.Tokens
{
   public class LogErrorRequest : LogBaseRequest
   {
      public LogErrorRequest(string text, Exception catchedException, string memberName) : base(text, memberName)
      {
         CatchedException = catchedException;
      }

      public Exception CatchedException { get; }
   }
}
