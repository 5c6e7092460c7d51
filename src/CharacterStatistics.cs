/*
 * A mutable pair of a character model and a name, set through the second constructor or through
 * the two properties.
 */
using UnityEngine;

public class CharacterStatistics {

	private CharacterModel model;
	private string name;

	public CharacterStatistics() {
	}

	public CharacterStatistics (CharacterModel model, string name) {
		this.model = model;
		this.name  = name;
	}

	public CharacterModel Model {
		get {
			return this.model;
		}
		set {
			this.model = value;
		}
	}

	public string Name {
		get {
			return this.name;
		}
		set {
			this.name = value;
		}
	}
}
