/*
 * Builds, once at construction, the list of strings a dropdown field can offer, picked by the
 * nested Type enum. Three cases copy enum names from EnumUtils.Names for EGameState, EPlayState or
 * CameraManager.State. The CameraPaths case reads the Resources/Prefabs/CameraPaths folder under
 * Application.dataPath and keeps the base name of each .prefab file. Any other value gives a list
 * with a single empty entry.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;

	public class DropdownAttribute : PropertyAttribute
	{
		//-------------------------------------------------------------------------
		// Attributes
		//-------------------------------------------------------------------------
		public enum Type
		{
			GameStates,
			PlayStates,
			CameraStates,
			CameraPaths
		}


		//-------------------------------------------------------------------------
		// Getters/Setters
		//-------------------------------------------------------------------------
		public List<string> Entries { get; private set; }


		//-------------------------------------------------------------------------
		// Construction / Destruction
		//-------------------------------------------------------------------------
		public DropdownAttribute(Type type)
		{
			switch(type)
			{
				case Type.GameStates:
					Entries = new List<string>();
					string[] gameStates = EnumUtils.Names<EGameState>();
					foreach(string item in gameStates)
					{
						Entries.Add(item);
					}
					break;
				case Type.PlayStates:
					Entries = new List<string>();
					string[] playStates = EnumUtils.Names<EPlayState>();
					foreach(string item in playStates)
					{
						Entries.Add(item);
					}
					break;
				case Type.CameraStates:
					Entries = new List<string>();
					string[] cameraStates = EnumUtils.Names<CameraManager.State>();
					foreach(string item in cameraStates)
					{
						Entries.Add(item);
					}
					break;
				case Type.CameraPaths:
					Entries = new List<string>();
					string folderpath = Application.dataPath;
					// If this folder does not exist, DirectoryInfo.GetFiles throws
					// DirectoryNotFoundException and the attribute is not built.
					folderpath = Path.Combine(folderpath, "Resources/Prefabs/CameraPaths");
					var info = new DirectoryInfo(folderpath);
					var fileInfo = info.GetFiles("*.*");
					foreach (var file in fileInfo)
					{
						if(file.Name.EndsWith(".meta")) continue;
						if(!file.Name.EndsWith(".prefab")) continue;
						// Splitting at '.' keeps the text before the first dot: "Intro.prefab"
						// gives "Intro", and "Cam.A.prefab" gives "Cam".
						string[] split = file.Name.Split('.');
						Entries.Add(split[0]);
					}
					break;
				// Reached only by a value outside the four named members, such as a cast integer.
				default:
					Entries = new List<string>();
					Entries.Add(String.Empty);
					break;
			}
		}
	}
