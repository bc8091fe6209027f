/*
 * Empty component that DisallowMultipleComponent limits to one per GameObject.
 */
using UnityEngine;
using Steamworks;

[DisallowMultipleComponent]
class SteamManager : MonoBehaviour { }
