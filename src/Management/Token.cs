/*
 * Common base of requests and responses, with an overridable option object.
 */
namespace UwpToolUpgrader.Model.Management
{
   public abstract class Token
   {
      public virtual TokenOption Option { get; set; }
   }
}
