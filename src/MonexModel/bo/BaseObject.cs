using System;

namespace cMonex.MonexModel.bo
{
	/// <summary>
	/// Base of the model objects; a new object gets a fresh unique id, a loaded one is given the
	/// id from its file.
	/// </summary>
	public class BaseObject
	{
		private string _id = Guid.NewGuid().ToString();
		private bool _isLoading;

		public string id
		{
			get {return _id;}
			set {_id = value;}
		}

		public bool isLoading
		{
			get {return _isLoading;}
			set {_isLoading = value;}
		}
	}
}
