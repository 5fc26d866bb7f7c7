/*
 * Component that records which pool key an instantiated object belongs to.
 */
using UnityEngine;
using System;

public class PoolType : MonoBehaviour {

   public string Type;
}
