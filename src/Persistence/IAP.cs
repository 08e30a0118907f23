/*
 * Forwards an in-app purchase receipt and its store name to the server with the session ID, either
 * to validate it or to consume it. The reply is reduced to a bool that is true only for NO_ERROR,
 * and the callback is optional.
 */
using System;
using System.Xml.Serialization;
using System.Security.Cryptography;
using UnityEngine;
using GameServer;
using Persistence.Utils;
using Persistence;

namespace Persistence
{
	public class IAP
	{
		public static void IAPValidate(string store, string receipt, Action<bool> callback)
		{
			GameServerManager.Instance.IAPValidate(Session.GetSessionId(), store, receipt, 
				delegate(Response response)
				{
					if (callback != null)
					{
						callback(response.ResponseStatus == ResponseStatus.NO_ERROR);
					}
				});
		}

		public static void IAPConsume(string store, string receipt, Action<bool> callback)
		{
			GameServerManager.Instance.IAPConsume(Session.GetSessionId(), store, receipt, 
				delegate(Response response)
				{
					if (callback != null)
					{
						callback(response.ResponseStatus == ResponseStatus.NO_ERROR);
					}
				});
		}
	}
}
