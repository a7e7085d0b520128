/*
 * An empty MonoBehaviour component that declares no fields or methods.
 */
using UnityEngine;
using Gameplay;

public class CardHandler : MonoBehaviour
{

}
