/*
 * Declares a ShellHeader subclass that adds nothing to its base.
 */
using UnityEngine;

public class PrimeSubHeader : ShellHeader 
{
}
