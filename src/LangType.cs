/*
 * Language codes, where En is an alias with the same value as en.
 */
using UnityEngine;

public enum LangType
{
	en,
	jp,
	En = en
}
