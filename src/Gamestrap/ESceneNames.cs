/*
 * Names the three scenes: main menu, level selection and gameplay.
 */
using UnityEngine;

namespace Gamestrap
{
    public enum ESceneNames
    {
        MainMenu,
        Levels,
        Gameplay
    }

}
