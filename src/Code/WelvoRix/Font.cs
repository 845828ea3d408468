namespace WelvoRix
{
    // The LCD's font and logo art is not part of this repository: each array is a
    // blank (zero-filled) placeholder of its own length, downloaded by LCDManager.
    class Font
    {
        public byte[] font1 = new byte[760];
        public byte[] font2 = new byte[1140];
        public byte[] font3 = new byte[200];
        public byte[] logo_header = new byte[512];
        public byte[] start_screen = new byte[1024];
        public byte[] start_screen_sx = new byte[1000];
        public byte[] start_screen_ixderen = new byte[980];
        public byte[] customImg = new byte[960];
    }
}
