/*
 * Identifies an element by an integer primary id plus a secondary string. Two instances are equal
 * when the numbers match exactly and the strings match ignoring case under the invariant culture.
 * Equals, operator == and GetHashCode all follow that one rule, so instances behave consistently
 * as dictionary keys and in set lookups.
 */
namespace UwpToolUpgrader.Model.Management
{
   using System;

   public class ElementQualifier 
   {
      public ElementQualifier(int uniqueId)
      {
         PrimaryUId = uniqueId;
         SecondaryUid = string.Empty;
      }

      public ElementQualifier(int uniqueId, string secondaryId)
      {
         PrimaryUId = uniqueId;
         SecondaryUid = secondaryId;
      }

      public int PrimaryUId { get; }
      public string SecondaryUid { get; }

      public override string ToString()
      {
         return $"{PrimaryUId}|{SecondaryUid}";
      }

      public override bool Equals(object obj)
      {
         if (obj == null)
         {
            return false;
         }

         ElementQualifier objAsElementQualifier = obj as ElementQualifier;
         if (objAsElementQualifier == null)
         {
            return false;
         }

         return PrimaryUId == objAsElementQualifier.PrimaryUId
            && string.Compare(SecondaryUid, objAsElementQualifier.SecondaryUid, StringComparison.InvariantCultureIgnoreCase) == 0;
      }

      public override int GetHashCode()
      {
         // The string is hashed case-insensitively, so (5, "Ab") and (5, "aB"), which are equal,
         // get the same hash; a null secondary id hashes as an empty one.
         return 8 * PrimaryUId.GetHashCode() + StringComparer.InvariantCultureIgnoreCase.GetHashCode(SecondaryUid ?? string.Empty);
      }

      public static bool operator ==(ElementQualifier a, ElementQualifier b)
      {
         // when a and b are both null they are equal
         if (ReferenceEquals(a, b))
         {
            return true;
         }

         // The casts to object compare references instead of calling this operator again.
         if ((object)a == null || (object)b == null)
         {
            return false;
         }
         return a.PrimaryUId == b.PrimaryUId && string.Compare(a.SecondaryUid, b.SecondaryUid, StringComparison.InvariantCultureIgnoreCase) == 0;
      }

      public static bool operator !=(ElementQualifier obj1, ElementQualifier obj2)
      {
         return !(obj1 == obj2);
      }
   }
}
