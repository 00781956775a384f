/*
 * Base for token-driven managers. The public Reset and ProcessToken only forward to abstract
 * hooks, so each subclass decides which request types it answers and what a reset clears.
 */
using System.Diagnostics.CodeAnalysis;
using UwpToolUpgrader.Model.Interfaces;

namespace UwpToolUpgrader.Model.Management
{
   public abstract class Manager :  IResettable
   {
      protected abstract TokenResponse OnProcessToken(TokenRequest token);
      protected abstract void OnReset();

      public void Reset()
      {
         OnReset();
      }

      public TokenResponse ProcessToken(TokenRequest token)
      {
         return OnProcessToken(token);
      }
   }
}
