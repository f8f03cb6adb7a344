/*
 * Unlock screen for diseases; all behaviour comes from IUnlockMenu unchanged.
 */
using UnityEngine;


using Dranorel;
using Dranorel.Event;
using Dranorel.Utility;

public class UnlockDiseaseMenuController : IUnlockMenu {
}
