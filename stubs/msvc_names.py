"""Part of the build of the stand-in for RoxapiDotnet.dll: in an ELF64 little-endian shared object
linked with --hash-style=sysv, turns every '$' of .dynstr into '@', giving the exported symbols their
MSVC names, and rebuilds the SysV .hash table for the new names. Usage: msvc_names.py <file.so>"""
import struct
import sys

SHT_HASH = 5
SYM_SIZE = 24

path = sys.argv[1]
elf = bytearray(open(path, 'rb').read())
shoff, = struct.unpack_from('<Q', elf, 0x28)
shentsize, shnum = struct.unpack_from('<HH', elf, 0x3A)
# Each section header: name, type, flags, addr, offset, size, link, info, addralign, entsize.
sections = [struct.unpack_from('<IIQQQQIIQQ', elf, shoff + i * shentsize) for i in range(shnum)]
hash_section = next(s for s in sections if s[1] == SHT_HASH)
dynsym = sections[hash_section[6]]
dynstr = sections[dynsym[6]]

str_off, str_size = dynstr[4], dynstr[5]
elf[str_off:str_off + str_size] = elf[str_off:str_off + str_size].replace(b'$', b'@')


def elf_hash(name):
    h = 0
    for c in name:
        h = ((h << 4) + c) & 0xFFFFFFFF
        g = h & 0xF0000000
        h = (h ^ (g >> 24)) & ~g
    return h


hash_off = hash_section[4]
nbucket, nchain = struct.unpack_from('<II', elf, hash_off)
buckets, chains = [0] * nbucket, [0] * nchain
for i in range(1, nchain):
    name_off, = struct.unpack_from('<I', elf, dynsym[4] + i * SYM_SIZE)
    start = str_off + name_off
    b = elf_hash(elf[start:elf.index(b'\0', start)]) % nbucket
    chains[i], buckets[b] = buckets[b], i
struct.pack_into(f'<{nbucket + nchain}I', elf, hash_off + 8, *buckets, *chains)
open(path, 'wb').write(elf)
