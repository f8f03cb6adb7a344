/*
 * Lazily creates one Model per TableName and caches it in a static dictionary. GetModel returns
 * the cached model, or builds one named with the enum member's ToString text and stores it, so
 * later calls share one instance.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Data;

public class ModelCollection : MonoBehaviour
{
	private static Dictionary<TableName, Model> _modelDictionary = new Dictionary<TableName, Model>();
	public static Dictionary<TableName, Model> ModelDictionary {get {return _modelDictionary;}}

	public static Model GetModel(TableName modelName)
	{
		Model output;
		if(_modelDictionary.TryGetValue(modelName, out output)){
			return output;
		}
		return CreateModel(modelName);
	}
	
	private static Model CreateModel(TableName modelName)
	{
		Model model = new Model(modelName.ToString());
		_modelDictionary.Add(modelName, model);
	    return model;
	}
}
