/*
 * Holds the deserialized notification configuration: scheduler limits plus one creation entry per
 * notification type, looked up by type.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable, XmlType("LocalNotificationConfig")]
public class LocalNotificationConfig: Serializable<LocalNotificationConfig> {	
	[XmlElement("LocalNotificationScheduler")]
	public LocalNotificationScheduler LocalNotificationScheduler;

	[XmlElement("LocalNotificationCreationData")]
	public LocalNotificationCreationData[] LocalNotificationCreationObjects;

	/// <summary>
	/// Linear scan returning the first entry whose Type matches, or null; a null array throws when
	/// iterated.
	/// </summary>
	public LocalNotificationCreationData GetNotificationByType(LocalNotificationCreationData.LocalNotificationType type){
		foreach (var item in LocalNotificationCreationObjects){
			if(item.Type == type){
				return item;
			}
		}
		return null;
	}
}
