/*
 * Adds nothing to AdBase; it only gives it a concrete name.
 */
#pragma warning disable 0168 //变量声明但从未被使用的的警告

using UnityEngine;

namespace TelleVan.Ad
{
    public class DefaultAd : AdBase
    {
    }
}
