/*
 * Splits a string on the given delimiter characters and drops every empty piece, such as those
 * left by adjacent, leading or trailing delimiters.
 */
using System;

namespace ILOG.Diagrammer.Util {
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  internal sealed class StringUtil {
    private StringUtil() {
    }

    public static string[] Split(string s, params char[] delimiters) {
      string[] splitted = s.Split(delimiters);
      int nullCount = 0;
      for (int index = 0; index < splitted.Length; index++) {
        if (splitted[index].Length == 0) {
          nullCount++;
        }
      }

      // With no empty pieces, the array from Split is returned as is.
      if (nullCount == 0) {
        return splitted;
      }

      // For "a,,b" split on ',', nullCount is 1, so result holds "a" and "b".
      string[] result = new string[splitted.Length - nullCount];
      int i = 0;
      for (int index = 0; index < splitted.Length; index++) {
        if (splitted[index].Length != 0) {
          result[i++] = splitted[index];
        }
      }

      return result;
    }
  }
}
