/*
 * Empty sealed component; any behaviour it has comes from MonoSingleton<UISystemSelecting>.
 */
using Candy;
using UnityEngine;

public sealed class UISystemSelecting : MonoSingleton<UISystemSelecting>
{ }
