/*
 * Integer ids of Rewired input categories: Default and UI come from Rewired.RewiredConsts, while
 * Replay is fixed at 2.
 */
#pragma warning disable 0618
using Rewired;
using UnityEngine;

    public class RewiredCategoryName
    {
        public static int DefaultName = Rewired.RewiredConsts.Category.Default;
        public static int UIName = Rewired.RewiredConsts.Category.UI;
        public static int ReplayName = 2;
    }
