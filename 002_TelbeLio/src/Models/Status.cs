/*
 * Pairs an integer ID with a name. ToString returns the name, so anything that displays the object
 * shows the name. StatusList is a plain list of these pairs.
 */
using System.Collections.Generic;

namespace TelbeLio.Models
{
    public class Status
    {
        public Status(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; set; }
        public string Name { get; set; }

        public override string ToString()
            => Name;
    }

    public class StatusList : List<Status>
    {    
    }
}
