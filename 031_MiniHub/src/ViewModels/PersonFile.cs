namespace MiniHub.ViewModels
{
    using System.Collections.Generic;

    /// <summary>
    /// A file with one of the persons found in it (PersonKey); grouped by file, Persons holds all
    /// of them.
    /// </summary>
    public class PersonFile
    {
        public PersonFile()
        {
            Persons = new List<long>();
        }

        public PersonFile(PersonFile source)
            : this()
        {
            FileKey = source.FileKey;
            PersonKey = source.PersonKey;
        }

        public long FileKey { get; set; }

        public long PersonKey { get; set; }

        public List<long> Persons { get; private set; }
    }
}
