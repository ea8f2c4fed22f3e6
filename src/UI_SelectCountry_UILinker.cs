/*
 * Holds one grid row's flag slots, which UI_SelectCountry fills left to right.
 */
using UnityEngine;

public class UI_SelectCountry_UILinker : UIScrollViewHelperUILinker
{
    public UI_SelectCountry_FlagUILinker[] flagUILinkers;
}
