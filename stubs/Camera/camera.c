/*
 * Stand-in for the device's camera program (Settings.xml's CameraExecutables, which frmPhoto starts
 * through CreateProcess). Taking a picture: it writes a new blank 64x48 grey BMP, IMG_<time>_<pid>.bmp,
 * into the first folder of PictureFolders in the Settings.xml beside it (a relative folder is taken
 * from the current folder, as the program takes it; '\' reads as '/'). As the device's camera takes
 * the screen, it shows a window for a second (on $DISPLAY, when there is one) and ends: the window
 * manager hands the focus back and frmPhoto, activated again, takes the new picture.
 * Built by Focus.csproj with gcc (and libX11) and copied beside the exe as "camera".
 */
#include <stdio.h>
#include <string.h>
#include <time.h>
#include <unistd.h>
#include <sys/stat.h>
#include <X11/Xlib.h>

static void put(FILE *f, unsigned v, int bytes) { while (bytes-- > 0) { fputc(v & 0xFF, f); v >>= 8; } }

int main(void)
{
	char path[4096], xml[65536], dir[4096], name[8300], *s;
	size_t n, i;
	int w = 64, h = 48;
	FILE *f;
	Display *d;
	Window win;
	ssize_t len = readlink("/proc/self/exe", path, sizeof path - 20);
	if (len < 0) return 1;
	path[len] = 0;
	strcpy(strrchr(path, '/') + 1, "Settings.xml");
	if ((f = fopen(path, "r")) == 0) return 1;
	n = fread(xml, 1, sizeof xml - 1, f);
	xml[n] = 0;
	fclose(f);
	if ((s = strstr(xml, "\"PictureFolders\"")) == 0 || (s = strstr(s, "value=\"")) == 0) return 1;
	s += 7;
	for (i = 0; s[i] && s[i] != '"' && s[i] != ';' && i < sizeof dir - 1; i++)
		dir[i] = s[i] == '\\' ? '/' : s[i];
	dir[i] = 0;
	mkdir(dir, 0777);
	snprintf(name, sizeof name, "%s/IMG_%ld_%d.bmp", dir, (long)time(0), (int)getpid());
	if ((f = fopen(name, "wb")) == 0) return 1;
	fputs("BM", f);
	put(f, 54 + w * h * 3, 4); put(f, 0, 4); put(f, 54, 4);
	put(f, 40, 4); put(f, w, 4); put(f, h, 4); put(f, 1, 2); put(f, 24, 2);
	put(f, 0, 4); put(f, w * h * 3, 4); put(f, 2835, 4); put(f, 2835, 4); put(f, 0, 4); put(f, 0, 4);
	for (i = 0; i < (size_t)(w * h * 3); i++)
		fputc(0xC0, f);
	fclose(f);
	if ((d = XOpenDisplay(0)) != 0)
	{
		win = XCreateSimpleWindow(d, DefaultRootWindow(d), 0, 0, 240, 268, 0, 0, 0);
		XStoreName(d, win, "Kamera");
		XMapWindow(d, win);
		XFlush(d);
		sleep(1);
		XCloseDisplay(d);
	}
	return 0;
}
