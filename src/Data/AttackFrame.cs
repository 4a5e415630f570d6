/*
 * Abstract base for attack frame shapes; ProtoInclude tag 1 lets a FrameCuboid serialize through
 * an AttackFrame reference.
 */
using ProtoBuf;
using System;
using System.Xml.Serialization;
using UnityEngine;

namespace Data
{
	[ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
	[ProtoInclude(1, typeof (FrameCuboid))]
	public abstract class AttackFrame
	{
		public abstract EHitDefnitionFrame Type();
	}

}
