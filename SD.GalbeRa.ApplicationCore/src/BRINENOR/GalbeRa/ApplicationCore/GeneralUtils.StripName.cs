using System;
using System.Text;
using System.Text.RegularExpressions;


namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Helper class.
	/// </summary>
	public partial class GeneralUtils
	{
		/// <summary>
		/// Removes prefixes and suffixes from the passed in name. Prefixes and suffixes are read from the stripPattern passed in, which has the
		/// format {prefix1, prefix2}{suffix1, suffix2}. So if you want to strip prefixes only, leave the second group empty, for suffixes only,
		/// leave the first group empty.
		/// </summary>
		/// <param name="nameToStrip">the name to strip</param>
		/// <param name="stripPattern">the pattern used to strip the nameToStrip of prefixes and/or suffixes</param>
		public static string StripName(string nameToStrip, string stripPattern)
		{
			// pattern for parsing for the real prefixes and suffixes.
			// each group contains strings seperated by ','. It's a combined pattern so the first group contains possibly prefixes, the second suffixes.
			Regex prefixAndSuffixPattern = new Regex("^\\{(?<prefixes>[\\w, $#@]*)}{(?<suffixes>[\\w, $#@]*)}", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
			// A pattern that does not start with "{...}{...}" gives no match. Both groups then
			// read as empty and the name comes back unchanged.
			Match matchFound = prefixAndSuffixPattern.Match(stripPattern);
			string toReturn = nameToStrip;

			if(matchFound.Groups["prefixes"].Value.Length > 0)
			{
				// there is some prefix information. The ,'s are going to be ORs. We simply create a '|' 
				// seperated list of patterns to find/replace, f.e.: "^(tbl)|^(vw)"
				string[] splittedPrefixes = matchFound.Groups["prefixes"].Value.Split(',');
			
				StringBuilder leftTrimPattern = new StringBuilder(2*matchFound.Groups["prefixes"].Value.Length);
				bool firstDone = true;
				foreach(string prefix in splittedPrefixes)
				{
					if(!firstDone)
					{
						leftTrimPattern.Append("|");
					}
					// Each prefix becomes an anchored alternative, so "{tbl, vw}{}" builds
					// "^(tbl)|^(vw)". Prefixes are inserted as regex text without escaping.
					leftTrimPattern.AppendFormat("^({0})", prefix.Trim());
					firstDone = false;
				}
				
				Regex leftTrimRegEx = new Regex(leftTrimPattern.ToString(), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
				// Each alternative is anchored at the start, so only one prefix is removed:
				// "tblvwOrder" loses just "tbl". Matching ignores case.
				toReturn = leftTrimRegEx.Replace(toReturn, "");
			}


			if(matchFound.Groups["suffixes"].Value.Length > 0)
			{
				// there is some suffix information. The ,'s are going to be ORs. We simply create a '|' 
				// seperated list of patterns to find/replace, f.e.: "(_tbl)$|(_vw)$"
				string[] splittedSuffixes = matchFound.Groups["suffixes"].Value.Split(',');
			
				StringBuilder rightTrimPattern= new StringBuilder(2*matchFound.Groups["suffixes"].Value.Length);
				bool firstDone = true;
				foreach(string suffix in splittedSuffixes)
				{
					if(!firstDone)
					{
						rightTrimPattern.Append("|");
					}
					// Suffix alternatives are anchored at the end, so "{}{_tbl}" turns "Order_TBL"
					// into "Order".
					rightTrimPattern.AppendFormat("({0})$", suffix.Trim());
					firstDone = false;
				}
				Regex rightTrimRegEx = new Regex(rightTrimPattern.ToString(), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
				toReturn = rightTrimRegEx.Replace(toReturn, "");
			}

			// check if after the trim action there's still a name left. If not, return the original
			if(toReturn.Length <= 0)
			{
				// A name that is only a prefix or suffix, such as "tbl" with prefix tbl, is
				// returned unstripped.
				toReturn = nameToStrip;
			}

			return toReturn;
		}
	}
}
