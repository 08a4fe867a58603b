/*
 * Enum of button kinds; NotDefined is first, so it is the default zero value.
 */
using UnityEngine;

namespace ETFXPEL
{
	public enum ButtonTypes { NotDefined, Previous, Next }
}
