/*
 * Wraps a list of any item type T under one Items property.
 */
using System.Collections.Generic;

namespace Ralnerex.Framework
{
    public class ApiItems<T>
    {
        public List<T> Items { get; set; }
    }
}
