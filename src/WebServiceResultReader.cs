/*
 * Interprets a text reply framed by start and end markers. The trimmed text between the markers
 * counts as success when it starts with OK in any case, and the text inside its outermost
 * parentheses is the detail. Initialize must come before any property, and IsOutputValid should be
 * checked first, because RealOutput assumes both markers are present.
 */
using UnityEngine;

public class WebServiceResultReader : ScriptableObject {

	string webOutput;

	public void Initialize( string webOutput ) {
		this.webOutput = webOutput;
	}

	public bool IsOutputValid {
		get {
			bool isValid = true;
			
			if( !webOutput.Contains( ":BUMPKINDATASTART:" ) )
				isValid = false;
			if( !webOutput.Contains( ":BUMPKINDATAEND:" ) )
				isValid = false;
				
			return isValid;
		}
	}
	
	string RealOutput {
		get {
			int dataStart = webOutput.IndexOf(":BUMPKINDATASTART:");
			
			dataStart += ":BUMPKINDATASTART:".Length;
			int dataEnd = webOutput.IndexOf(":BUMPKINDATAEND:", dataStart);

			// Example: "x:BUMPKINDATASTART: OK(5) :BUMPKINDATAEND:" yields "OK(5)", so Result is
			// true and Details is "5".
			return (webOutput.Substring(dataStart, (dataEnd - dataStart))).Trim();
		}
	}

	public bool Result {
		get {
			if( RealOutput.ToUpper().StartsWith("OK") )
				return true;
			return false;
		}
	}

	public string Details {
		get {
			// Details is the text between the first "(" and the last ")", e.g. "OK(a(b))" gives
			// "a(b)"; without such a pair it is empty.
			if( RealOutput.LastIndexOf(")") <= RealOutput.IndexOf("(") )
				return "";
			return RealOutput.Substring(RealOutput.IndexOf("(")+1,RealOutput.LastIndexOf(")") - RealOutput.IndexOf("(")-1 );
		}
	}
}
