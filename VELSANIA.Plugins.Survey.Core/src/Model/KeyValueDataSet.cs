/*
 * Plain data holder with no logic for one key value and its display details. Each property is set
 * and read elsewhere. Current and previous values and timestamps sit side by side, so a reading
 * can be compared with the one before it.
 */
using System;

namespace VELSANIA.Plugins.Survey.Core.Model
{
	public class KeyValueDataSet
	{
		public KeyValueDataSet ()
		{
		}

		public string Guid {
			get;
			set;
		}

		public string Value {
			get;
			set;
		}

        public string PreviousValue
        {
            get;
            set;
        }

		public string Unit {
			get;
			set;
		}

		public string UnitId {
			get;
			set;
		}

		public string Text {
			get;
			set;
		}

		public string Icon {
			get;
			set;
		}

		public string Color {
			get;
			set;
		}

		public string Description {
			get;
			set;
		}

		public object UserState {
			get;
			set;
		}

		public bool ReadOnly {
			get;
			set;
		}

		/// <summary>
		/// Nothing here assigns defaults, so an unset Min, Max or Precision stays 0 and unset
		/// timestamps stay DateTime.MinValue.
		/// </summary>
		public double Min {
			get;
			set;
		}

		public double Max {
			get;
			set;
		}

		public int Precision {
			get;
			set;
		}

		public string LocationGuid {
			get;
			set;
		}

		public DateTime TimeStamp {
			get;
			set;
		}

        public DateTime PreviousTimeStamp
        {
            get;
            set;
        }

		public string KeyInfo {
			get;
			set;
		}
        
		public string KeyInfoCategory {
			get;
			set;
		}
        
		public string KeyInfoName {
			get;
			set;
		}

		public string KeyInfoDisplayName {
			get;
			set;
		}

        public bool HasRegistrations
        {
            get;
            set;
        }
	}
}
