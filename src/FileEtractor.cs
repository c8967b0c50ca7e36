namespace Updater
{
    class FileEtractor
    {
        public FileEtractor()
        {
        }
    }
}
