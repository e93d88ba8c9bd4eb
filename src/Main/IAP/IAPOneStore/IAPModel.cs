/*
 * JsonUtility fills these classes by their public field names, so each name has to match its JSON
 * key; renaming a field stops that key from being read.
 */
using System;
using System.Collections.Generic;

// The OneStore IAP plug-in's JSON answers, read with JsonUtility.
namespace Model.IAP
{
	[Serializable]
	public class OnestoreProduct
	{
		public string id;
		public string name;
		public string type;
		public double price;
		public string kind;
		public int validity;

		/// <summary>
		/// ToString on these models only formats the fields for logging.
		/// </summary>
		public override string ToString()
		{
			return string.Format("id={0} name={1} type={2} price={3} kind={4} validity={5}", id, name, type, price, kind, validity);
		}
	}

	[Serializable]
	public class Result
	{
		public string code;
		public string message;
		public string txid;
		public string receipt;
		/// <summary>
		/// Starts as an empty list rather than null when a Result is made with new.
		/// </summary>
		public List<OnestoreProduct> product = new List<OnestoreProduct>();
	}

	[Serializable]
	public class Response
	{
		public string api_version;
		public string identifier;
		public string method;
		public Result result = new Result();
	}

	[Serializable]
	public class Error
	{
		public string method;
		public string code;
		public string message;

		public override string ToString()
		{
			return string.Format("method={0} code={1} message={2}", method, code, message);
		}
	}

	[Serializable]
	public class VerifyReceipt
	{
		public int status;
		public string detail;
		public string message;

		public override string ToString()
		{
			return string.Format("status={0} detail={1} message={2}", status, detail, message);
		}
	}
}
