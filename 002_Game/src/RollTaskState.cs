/*
 * Task states: None is -1, and the others run from 0 to 3.
 */
using UnityEngine;

public enum RollTaskState
{
    None = -1,
    AutoGo = 0,
    Transmit = 1,
    AutoFight = 2,
    AutoTask = 3,
}
