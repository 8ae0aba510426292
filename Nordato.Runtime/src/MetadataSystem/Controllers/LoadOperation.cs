/*
 * Carries load options in and load results out; a LoadResponse can be filled only inside the
 * callback passed to its constructor and is read-only afterwards.
 */
using System;
using System.Collections.Generic;
using Nordato.Runtime.Events.Metadata;
using Nordato.Domain.Types.Extensions;

namespace Nordato.Runtime.MetadataSystem.Controllers
{
	public class LoadRequest
	{
		public bool SplitMultiValues
		{
			get;
			set;
		}

		public bool RecalculateDateOffsets
		{
			get;
			set;
		}
	}

	public class LoadResponse
	{
		/// <summary>
		/// Set true right after the initialization callback returns; from then on every setter
		/// throws InvalidOperationException. For example, init =&gt; init.TotalFieldsAffected = 3
		/// succeeds, but assigning 4 on the built response throws.
		/// </summary>
		private readonly bool locked;
		private int totalFieldsAffected;
		private int numberOfFieldsWithNewValues;
		private int numberOfFieldsInView;
		private IList<MetadataPropertyEventArgs> metadataPropertyEvents;

		public LoadResponse(Action<LoadResponse> initialization)
		{
			initialization(this);
			this.locked = true;
		}

		public int NumberOfFieldsInView
		{
			get { return numberOfFieldsInView; }
			set
			{
				if (this.locked)
					throw new InvalidOperationException();
				numberOfFieldsInView = value;
			}
		}

		public int TotalFieldsAffected
		{
			get { return totalFieldsAffected; }
			set
			{
				if (this.locked)
					throw new InvalidOperationException();
				totalFieldsAffected = value;
			}
		}

		public int NumberOfFieldsWithNewValues
		{
			get { return numberOfFieldsWithNewValues; }
			set
			{
				if (this.locked)
					throw new InvalidOperationException();
				numberOfFieldsWithNewValues = value;
			}
		}

		public IList<MetadataPropertyEventArgs> MetadataPropertyEvents
		{
			get { return metadataPropertyEvents; }
			set
			{
				if (this.locked)
					throw new InvalidOperationException();
				metadataPropertyEvents = value;
			}
		}
	}
}
