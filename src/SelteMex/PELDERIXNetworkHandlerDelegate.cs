/*
 * Abstract component whose subclasses must handle network call failure messages and success data.
 */
using UnityEngine;

namespace SelteMex
{
	public abstract class PELDERIXNetworkHandlerDelegate : MonoBehaviour
	{
		public abstract void NetworkCallFailure (string errorMsg);
		public abstract void NetworkCallSuccess (string data);
	}
}
