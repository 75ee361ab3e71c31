test: stubs/CoreDLL.dll
	LD_LIBRARY_PATH=$(CURDIR)/stubs TZ=Asia/Tokyo dotnet test tests

stubs/CoreDLL.dll: stubs/CoreDLL.c
	cc -shared -fPIC -o $@ $<
	ln -sf CoreDLL.dll stubs/libCoreDLL.so
