// Stand-in for the cloud sign-in and file storage service (see README).
static class CloudServerMain { static void Main(string[] args) { } }
