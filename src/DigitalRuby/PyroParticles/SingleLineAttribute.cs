/*
 * Property attribute that carries a tooltip string, set once through its constructor.
 */
using UnityEngine;

namespace DigitalRuby.PyroParticles
{
    public class SingleLineAttribute : PropertyAttribute
    {
        public SingleLineAttribute(string tooltip) { Tooltip = tooltip; }
        public string Tooltip { get; private set; }
    }
}
