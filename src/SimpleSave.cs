/*
 * Stores any serializable value in a file under Application.persistentDataPath using
 * BinaryFormatter. Load returns the passed-in value unchanged when the file is absent and
 * otherwise returns the deserialized object. Save overwrites the file. Erase deletes it and logs
 * an IOException instead of throwing.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public static class SimpleSave {
	private static BinaryFormatter bf;
	private static FileStream file;
	
	public static T Load<T>(T saveData, string fileName) {
		string destination = Application.persistentDataPath + "/" + fileName;
		
		if (File.Exists(destination)) {
			bf = new BinaryFormatter();
			file = File.Open(destination, FileMode.Open);
			try {
				saveData = (T) bf.Deserialize(file);
			} finally {
				// Closed in finally so that a failed Deserialize still releases the file before
				// the exception propagates.
				file.Close();
			}

			return saveData;
		} 
		
		return saveData;
	}
	
	public static void Save<T>(T saveData, string fileName) {
		string destination = Application.persistentDataPath + "/" + fileName;

		bf = new BinaryFormatter();
		file = File.Create(destination);
		try {
			bf.Serialize(file, saveData);
		} finally {
			file.Close();
		}
	}
	
	public static void Erase(string fileName) {
		string destination = Application.persistentDataPath + "/" + fileName;
		
		if (File.Exists(destination)) {
			try {
				File.Delete(destination);
			} catch (IOException) {
				Debug.LogWarning("Could not erase save data at: " + destination);
			}
		} 
	}
}
