/*
 * Holds a list of tip strings; it stays null until assigned.
 */
using System.Collections.Generic;

public class daTips
{
	public List<string> tipsList;
}
