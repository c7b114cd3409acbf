# make test: builds everything and runs the tests; make example: runs the example against the
# equipment stand-in over a socat pair of pseudo-terminals.
XBUILD = xbuild /nologo /v:minimal
PRELOAD = $(CURDIR)/stubs/bin/ptyserial.so
LINHA = $(CURDIR)/obj/linha
MONO_ENV = env MONO_IOMAP=all LD_PRELOAD=$(PRELOAD)

.PHONY: build test example

build:
	mkdir -p stubs/bin
	cc -shared -fPIC -o $(PRELOAD) stubs/ptyserial.c -ldl
	$(XBUILD) tests/dorreZa.Tests.csproj
	$(XBUILD) examples/Exemplo.csproj
	$(XBUILD) stubs/Equipamento/Equipamento.csproj

test: build
	xvfb-run -a $(MONO_ENV) nunit-console -nologo tests/bin/Debug/dorreZa.Tests.dll

example: build
	mkdir -p obj; rm -f $(LINHA)A $(LINHA)B; \
	socat pty,raw,echo=0,link=$(LINHA)A pty,raw,echo=0,link=$(LINHA)B & SOCAT=$$!; \
	for i in $$(seq 50); do [ -e $(LINHA)B ] && break; sleep 0.1; done; \
	$(MONO_ENV) mono stubs/Equipamento/bin/Debug/Equipamento.exe $(LINHA)A & EQUIPAMENTO=$$!; sleep 2; \
	xvfb-run -a $(MONO_ENV) mono examples/bin/Debug/Exemplo.exe $(LINHA)B; RC=$$?; \
	sleep 1; kill $$EQUIPAMENTO $$SOCAT; wait; exit $$RC

