using UnityEngine;
using System.Collections.Generic;
using System;

public static class XMLHelper
{
	public static List<string> GetElements(string elementName, string xml)
	{
		List<string> elementList = new List<string>();

		int InBetween;
		bool Scanning = true;
		string startElement = string.Format("<{0}>", elementName);
		string endElement = string.Format("</{0}>", elementName);

		while (Scanning)
		{
			// Each match is cut from the front of the text, so the loop ends once no start tag
			// with an end tag after it remains.
			if (xml.Contains(startElement) && xml.IndexOf(endElement, xml.IndexOf(startElement)) >= 0)
			{
				InBetween = xml.IndexOf(startElement) + startElement.Length;
				xml = xml.Substring(InBetween);

				InBetween = xml.IndexOf(endElement);
				// The inner text is taken as is, so nested elements of the same name are not
				// matched up.
				elementList.Add(xml.Substring(0, InBetween));
				xml = xml.Substring(InBetween + endElement.Length);
			}
			else
			{
				Scanning = false;
			}
		}

		return elementList;
	}
	
	public static string GetFirstValue(string elementName, string xml)
	{
		string startElement = string.Format("<{0}>", elementName);
		string endElement = string.Format("</{0}>", elementName);

		if (xml.Contains(startElement) && xml.Contains(endElement))
		{
			xml = xml.Substring(xml.IndexOf(startElement) + startElement.Length);
			return xml.Substring(0, xml.IndexOf(endElement));
		}
		// An empty string comes back when either tag is absent.
		return "";
	}
}
